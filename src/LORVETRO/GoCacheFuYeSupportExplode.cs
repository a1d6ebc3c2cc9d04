/*
 * Configures a GoCache with the FuYe support burst particle prefab path, the 时灵夹 folder and scale
 * 1.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶守护爆炸缓存
    /// </summary>
    public class GoCacheFuYeSupportExplode : GoCache
    {
        public GoCacheFuYeSupportExplode ()
        {
            path = "Animation\\特效\\Particle\\浮叶守护爆点.prefab";
            folder = ECacheFolder.时灵夹;
            scale = 1.5f;
        }
    }
}
