/*
 * Configures a GoCache with the sting prop prefab path, the 道具夹 folder and usePrefab cleared.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 毒刺缓存
    /// </summary>
    public class GoCacheBurrowSting : GoCache
    {
        public GoCacheBurrowSting ()
        {
            path = "Prefabs\\Characters\\Prop\\毒刺.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
        }
    }
}
