/*
 * Configures a GoCache with the red dodge particle prefab path, the 物理夹 folder and particleScale
 * 2.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 闪避红色缓存
    /// </summary>
    public class GoCacheGhostTori : GoCache
    {
        public GoCacheGhostTori ()
        {
            path = "Animation\\特效\\Particle\\闪避红色.prefab";
            folder = ECacheFolder.物理夹;
            particleScale = 2;
        }
    }
}
