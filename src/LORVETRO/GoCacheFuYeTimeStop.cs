/*
 * Configures a GoCache with the FuYe time-stop particle prefab path and the 时灵夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶时停缓存
    /// </summary>
    public class GoCacheFuYeTimeStop : GoCache
    {
        public GoCacheFuYeTimeStop ()
        {
            path = "Animation\\特效\\Particle\\浮叶时停.prefab";
            folder = ECacheFolder.时灵夹;
        }
    }
}
