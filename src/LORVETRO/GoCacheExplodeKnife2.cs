/*
 * Configures a GoCache with the second knife explosion particle prefab path and 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 匕首2爆炸缓存
    /// </summary>
    public class GoCacheExplodeKnife2 : GoCache
    {
        public GoCacheExplodeKnife2 ()
        {
            path = "Animation\\特效\\Particle\\爆炸匕首2.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}
