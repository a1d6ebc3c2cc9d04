/*
 * Configures a GoCache with the blue dodge particle prefab path, the 物理夹 folder and particleScale
 * 2.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 闪避缓存
    /// </summary>
    public class GoCacheGhostSid : GoCache
    {
        public GoCacheGhostSid ()
        {
            path = "Animation\\特效\\Particle\\闪避蓝色.prefab";
            folder = ECacheFolder.物理夹;
            particleScale = 2;
        }
    }
}
