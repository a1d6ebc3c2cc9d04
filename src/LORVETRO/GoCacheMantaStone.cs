/*
 * Configures a GoCache with the manta rock prop prefab path, the 角色夹 folder and usePrefab cleared.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蝠鲼岩突缓存
    /// </summary>
    public class GoCacheMantaStone : GoCache
    {
        public GoCacheMantaStone ()
        {
            path = "Prefabs\\Characters\\Prop\\岩突.prefab";
            folder = ECacheFolder.角色夹;
            usePrefab = false;
        }
    }
}
