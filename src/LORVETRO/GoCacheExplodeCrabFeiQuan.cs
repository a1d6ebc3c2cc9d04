/*
 * Configures a GoCache with the crab flying-fist explosion particle prefab path and the 物理夹
 * folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 螃蟹B飞拳爆炸缓存
    /// </summary>
    public class GoCacheExplodeCrabFeiQuan : GoCache
    {
        public GoCacheExplodeCrabFeiQuan ()
        {
            path = "Animation\\特效\\Particle\\爆炸螃蟹飞拳.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}
