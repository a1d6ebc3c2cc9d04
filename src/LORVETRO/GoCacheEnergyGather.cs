/*
 * Configures a GoCache with the energy gathering prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 能量聚集缓存
    /// </summary>
    public class GoCacheEnergyGather : GoCache
    {
        public GoCacheEnergyGather ()
        {
            path = "Animation\\特效\\能量\\聚集.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}
