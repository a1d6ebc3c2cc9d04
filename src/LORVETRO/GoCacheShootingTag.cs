/*
 * Configures a GoCache with the sniper mark particle prefab path, the 射击夹 folder and particleScale
 * 0.6.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 狙击标记缓存
    /// </summary>
    public class GoCacheShootingTag : GoCache
    {
        public GoCacheShootingTag ()
        {
            path = "Animation\\特效\\Particle\\狙击标记.prefab";
            folder = ECacheFolder.射击夹;
            particleScale = 0.6f;
        }
    }
}
