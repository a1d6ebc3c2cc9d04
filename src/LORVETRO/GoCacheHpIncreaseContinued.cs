/*
 * Configures a GoCache with the continuous healing particle prefab path, the 血刻夹 folder and scale
 * 0.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 角色持续回血缓存
    /// </summary>
    public class GoCacheHpIncreaseContinued : GoCache
    {
        public GoCacheHpIncreaseContinued ()
        {
            path = "Animation\\特效\\Particle\\角色持续回血.prefab";
            folder = ECacheFolder.血刻夹;
            scale = 0.5f;
        }
    }
}
