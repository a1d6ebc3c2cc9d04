/*
 * Configures a GoCache with the FuYe missile spawn particle prefab path and the 时灵夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶飞弹出生缓存
    /// </summary>
    public class GoCacheFuYeAttackShooting : GoCache
    {
        public GoCacheFuYeAttackShooting ()
        {
            path = "Animation\\特效\\Particle\\浮叶飞弹出生.prefab";
            folder = ECacheFolder.时灵夹;
        }
    }
}
