/*
 * Configures a GoCache with the tyrant explosion particle prefab path, the 物理夹 folder and
 * particleScale 1.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 暴君爆炸缓存
    /// </summary>
    public class GoCacheExplodeBaoJun : GoCache
    {
        public GoCacheExplodeBaoJun ()
        {
            path = "Animation\\特效\\Particle\\爆炸暴君.prefab";
            folder = ECacheFolder.物理夹;
            particleScale = 1.5f;
        }
    }
}
