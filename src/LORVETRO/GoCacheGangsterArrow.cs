/*
 * Configures a GoCache with the gangster arrow prop prefab path, the 道具夹 folder and usePrefab
 * cleared.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 女混混箭缓存
    /// </summary>
    public class GoCacheGangsterArrow : GoCache
    {
        public GoCacheGangsterArrow ()
        {
            path = "Prefabs\\Characters\\Prop\\女混混箭.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
        }
    }
}
