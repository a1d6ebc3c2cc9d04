/*
 * Configures a GoCache with the boss healing particle prefab path and the 血刻夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Boss回血缓存
    /// </summary>
    public class GoCacheHpIncreaseBoss : GoCache
    {
        public GoCacheHpIncreaseBoss ()
        {
            path = "Animation\\特效\\Particle\\Boss回血.prefab";
            folder = ECacheFolder.血刻夹;
        }
    }
}
