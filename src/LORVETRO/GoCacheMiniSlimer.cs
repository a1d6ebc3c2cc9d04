/*
 * Caches mini slime prop objects with usePrefab cleared and moves each retrieved one under the
 * current map.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 迷你史莱缓存
    /// </summary>
    public class GoCacheMiniSlimer : GoCache
    {
        public GoCacheMiniSlimer ()
        {
            path = "Prefabs\\Characters\\Prop\\迷你史莱姆.prefab";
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
