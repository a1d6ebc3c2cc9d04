/*
 * Configures a GoCache subclass with a particle prefab path in the 时灵夹 cache folder, leaving all
 * other settings to the base constructor.
 */
namespace LORVETRO
{
    /// <summary>
    /// 时停额外攻击
    /// </summary>
    public class GoCacheTimeStopExtraAttack : GoCache
    {
        public GoCacheTimeStopExtraAttack() : base()
        {
            path = "Animation\\特效\\Particle\\超时停屏幕攻击.prefab";
            folder = ECacheFolder.时灵夹;
        }
    }
}
