/*
 * Configures a GoCache subclass with an effect prefab path in the 物理夹 cache folder, leaving all
 * other settings to the base constructor.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 珠光宝气
    /// </summary>
    public class GoCacheTreasureBling : GoCache
    {
        public GoCacheTreasureBling() : base()
        {
            path = "Animation\\特效\\珠光宝气\\珠光宝气.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}
