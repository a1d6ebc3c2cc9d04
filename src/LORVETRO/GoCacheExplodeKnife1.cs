/*
 * Configures a GoCache with the first knife explosion particle prefab path and 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 匕首1爆炸缓存
    /// </summary>
    public class GoCacheExplodeKnife1 : GoCache
    {
        public GoCacheExplodeKnife1 ()
        {
            path = "Animation\\特效\\Particle\\爆炸匕首1.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}
