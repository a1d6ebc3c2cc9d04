/*
 * Configures a GoCache with the grenade explosion particle prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 手雷爆炸缓存
    /// </summary>
    public class GoCacheExplodeSingleBomb : GoCache
    {
        public GoCacheExplodeSingleBomb ()
        {
            path = "Animation\\特效\\Particle\\爆炸手雷.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}
