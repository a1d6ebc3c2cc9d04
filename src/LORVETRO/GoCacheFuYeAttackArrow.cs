/*
 * Configures a GoCache with the FuYe missile particle prefab path, the 时灵夹 folder and
 * particleScale 0.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶飞弹缓存
    /// </summary>
    public class GoCacheFuYeAttackArrow : GoCache
    {
        public GoCacheFuYeAttackArrow ()
        {
            path = "Animation\\特效\\Particle\\浮叶飞弹.prefab";
            folder = ECacheFolder.时灵夹;
            particleScale = 0.5f;
        }
    }
}
