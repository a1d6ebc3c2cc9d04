/*
 * Configures a GoCache with the rune throw prop prefab path, 道具夹 folder, usePrefab cleared and
 * scale 0.4.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 符石抛掷缓存
    /// </summary>
    public class GoCacheRuneThrow : GoCache
    {
        public GoCacheRuneThrow ()
        {
            path = "Prefabs\\Characters\\Prop\\符石抛掷.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
            scale = 0.4f;
        }
    }
}
