/*
 * Configures a GoCache with the red warning line particle prefab path and the UI夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 射击指示器缓存
    /// </summary>
    public class GoCacheIndicatorShooting : GoCache
    {
        public GoCacheIndicatorShooting ()
        {
            path = "Animation\\特效\\Particle\\预警红线.prefab";
            folder = ECacheFolder.UI夹;
        }
    }
}
