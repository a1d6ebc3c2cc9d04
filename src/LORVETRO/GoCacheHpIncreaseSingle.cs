/*
 * Configures a GoCache with the single healing particle prefab path and the 血刻夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 角色单次回血缓存
    /// </summary>
    public class GoCacheHpIncreaseSingle : GoCache
    {
        public GoCacheHpIncreaseSingle ()
        {
            path = "Animation\\特效\\Particle\\角色单次回血.prefab";
            folder = ECacheFolder.血刻夹;
        }
    }
}
