/*
 * Configures a GoCache with the bleeding buff particle prefab path, the Buff夹 folder and scale
 * 0.2.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Buff出血缓存
    /// </summary>
    public class GoCacheBuffBleeding : GoCache
    {
        public GoCacheBuffBleeding ()
        {
            path = "Animation\\特效\\Particle\\Buff出血.prefab";
            folder = ECacheFolder.Buff夹;
            scale = 0.2f;
        }
    }
}
