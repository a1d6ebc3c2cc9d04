/*
 * Configures a GoCache with the FuYe missile explosion particle prefab path, 时灵夹 folder and
 * particleScale 1.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶飞弹爆炸缓存
    /// </summary>
    public class GoCacheFuYeAttackExplode : GoCache
    {
        public GoCacheFuYeAttackExplode ()
        {
            path = "Animation\\特效\\Particle\\浮叶飞弹爆炸.prefab";
            folder = ECacheFolder.时灵夹;
            particleScale = 1.5f;
        }
    }
}
