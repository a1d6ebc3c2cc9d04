/*
 * Configures a GoCache with the HongLian clone player prefab path, the 时灵夹 folder and usePrefab
 * cleared.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 红莲分身缓存
    /// </summary>
    public class GoCacheSeparationHongLian : GoCache
    {
        public GoCacheSeparationHongLian ()
        {
            path = "Prefabs\\Characters\\Player\\红莲分身.prefab";
            folder = ECacheFolder.时灵夹;
            usePrefab = false;
        }
    }
}
