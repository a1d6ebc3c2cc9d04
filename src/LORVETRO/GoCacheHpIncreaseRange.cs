/*
 * Configures a GoCache with the area healing particle prefab path and the 血刻夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 范围回血缓存
    /// </summary>
    public class GoCacheHpIncreaseRange : GoCache
    {
        public GoCacheHpIncreaseRange ()
        {
            path = "Animation\\特效\\Particle\\范围回血.prefab";
            folder = ECacheFolder.血刻夹;
        }
    }
}
