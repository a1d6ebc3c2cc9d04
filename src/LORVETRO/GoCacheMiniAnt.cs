/*
 * Caches mini ant prop objects with usePrefab cleared and moves each retrieved one under the
 * current map.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 冲锋蚁缓存
    /// </summary>
    public class GoCacheMiniAnt : GoCache
    {
        public GoCacheMiniAnt ()
        {
            path = "Prefabs\\Characters\\Prop\\冲锋蚁.prefab";
            usePrefab = false;
        }

        public override GameObject GetGo ()
        {
            GameObject go = base.GetGo ();
            // SetParent keeps world transform by default and may change local scale, so the scale
            // is reset to one afterwards.
            go.transform.SetParent ( GameFacade.GetMapMgr ().nowMapTrans );
            go.transform.localScale = Vector3.one;
            return go;
        }
    }
}
