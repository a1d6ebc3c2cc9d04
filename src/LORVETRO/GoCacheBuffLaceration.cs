/*
 * Configures a GoCache with the laceration buff particle prefab path, the Buff夹 folder and scale
 * 0.3.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Buff裂伤缓存
    /// </summary>
    public class GoCacheBuffLaceration : GoCache
    {
        public GoCacheBuffLaceration ()
        {
            path = "Animation\\特效\\Particle\\Buff裂伤.prefab";
            folder = ECacheFolder.Buff夹;
            scale = 0.3f;
        }
    }
}
