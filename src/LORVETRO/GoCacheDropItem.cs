/*
 * Caches dropped-item objects from their prefab path and places each one under the current map.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 掉落物缓存
    /// </summary>
    public class GoCacheDropItem : GoCache
    {
        public GoCacheDropItem ()
        {
            path = "Animation\\地图\\物品\\掉落物.prefab";
        }

        public override GameObject GetGo ()
        {
            GameObject go = base.GetGo ();
            // Each object is parented to the current map and then given a uniform 0.25 local
            // scale.
            go.transform.SetParent ( GameFacade.GetMapMgr ().nowMapTrans );
            go.transform.localScale = Vector3.one * 0.25f;
            return go;
        }
    }
}
