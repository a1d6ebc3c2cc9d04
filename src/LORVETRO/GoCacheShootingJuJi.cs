/*
 * Configures a GoCache with the sniper muzzle particle prefab path and the 射击夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 狙击枪口缓存
    /// </summary>
    public class GoCacheShootingJuJi : GoCache
    {
        public GoCacheShootingJuJi ()
        {
            path = "Animation\\特效\\Particle\\狙击枪口.prefab";
            folder = ECacheFolder.射击夹;
        }
    }
}
