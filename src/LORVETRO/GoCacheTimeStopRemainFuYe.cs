/*
 * Configures a GoCache subclass with an effect prefab path in the 时灵夹 cache folder and a scale of
 * 0.4 for its objects.
 */
namespace LORVETRO
{
    /// <summary>
    /// 时停浮叶
    /// </summary>
    public class GoCacheTimeStopRemainFuYe : GoCache
    {
        public GoCacheTimeStopRemainFuYe() : base()
        {
            path = "Animation\\特效\\时停命中\\浮叶命中.prefab";
            folder = ECacheFolder.时灵夹;
            scale = 0.4f;
        }
    }
}
