/*
 * Configures a GoCache with the FuYe clone player prefab path, the 时灵夹 folder and usePrefab
 * cleared.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 浮叶分身缓存
    /// </summary>
    public class GoCacheSeparationFuYe : GoCache
    {
        public GoCacheSeparationFuYe ()
        {
            path = "Prefabs\\Characters\\Player\\浮叶分身.prefab";
            folder = ECacheFolder.时灵夹;
            usePrefab = false;
        }
    }
}
