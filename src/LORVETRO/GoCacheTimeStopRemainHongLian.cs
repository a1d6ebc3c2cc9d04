/*
 * Configures a GoCache subclass with an effect prefab path in the 时灵夹 cache folder, leaving all
 * other settings to the base constructor.
 */
namespace LORVETRO
{
    /// <summary>
    /// 时停红莲
    /// </summary>
    public class GoCacheTimeStopRemainHongLian : GoCache
    {
        public GoCacheTimeStopRemainHongLian() : base()
        {
            path = "Animation\\特效\\时停命中\\红莲命中.prefab";
            folder = ECacheFolder.时灵夹;
        }
    }
}
