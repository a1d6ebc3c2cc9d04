/*
 * Configures a GoCache subclass with a prop prefab path in the 道具夹 cache folder and usePrefab set
 * false, leaving scale to the base constructor.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 剑客箭矢
    /// </summary>
    public class GoCacheSwordManArrow : GoCache
    {
        public GoCacheSwordManArrow() : base()
        {
            path = "Prefabs\\Characters\\Prop\\剑客箭.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
        }
    }
}
