/*
 * Configures a GoCache with the energy break prefab path, the 物理夹 folder and scale 0.15.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 能量破裂缓存
    /// </summary>
    public class GoCacheEnergyBroken : GoCache
    {
        public GoCacheEnergyBroken ()
        {
            path = "Animation\\特效\\能量\\破裂.prefab";
            folder = ECacheFolder.物理夹;
            scale = 0.15f;
        }
    }
}
