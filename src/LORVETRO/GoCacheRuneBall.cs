/*
 * Configures a GoCache with the rune light-ball prop prefab path, 道具夹 folder, usePrefab cleared
 * and particleScale 0.4.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 符石光球缓存
    /// </summary>
    public class GoCacheRuneBall : GoCache
    {
        public GoCacheRuneBall ()
        {
            path = "Prefabs\\Characters\\Prop\\符石光球.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
            particleScale = 0.4f;
        }
    }
}
