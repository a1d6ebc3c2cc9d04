/*
 * Configures a GoCache with the poisoning buff particle prefab path, the Buff夹 folder and scale
 * 0.2.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Buff中毒缓存
    /// </summary>
    public class GoCacheBuffPoisoning : GoCache
    {
        public GoCacheBuffPoisoning ()
        {
            path = "Animation\\特效\\Particle\\Buff中毒.prefab";
            folder = ECacheFolder.Buff夹;
            scale = 0.2f;
        }
    }
}
