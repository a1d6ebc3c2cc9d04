/*
 * Configures a GoCache subclass with a prop prefab path in the 道具夹 cache folder and usePrefab set
 * false, nothing else overridden.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 落雷
    /// </summary>
    public class GoCacheThunderBolt : GoCache
    {
        public GoCacheThunderBolt() : base()
        {
            path = "Prefabs\\Characters\\Prop\\落雷.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
        }
    }
}
