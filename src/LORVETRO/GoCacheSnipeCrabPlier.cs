/*
 * Configures a GoCache subclass with one effect prefab path and the 道具夹 cache folder, overriding
 * nothing else.
 */
namespace LORVETRO
{
    /// <summary>
    /// 弹钳
    /// </summary>
    public class GoCacheSnipeCrabPlier : GoCache
    {
        public GoCacheSnipeCrabPlier() : base()
        {
            path = "Animation\\特效\\射击\\螃蟹钳子.prefab";
            folder = ECacheFolder.道具夹;
        }
    }
}
