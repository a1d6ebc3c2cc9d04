/*
 * Caches operation progress UI objects and attaches each retrieved one to the UIService UI root at
 * a fixed offset.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 操作进度缓存
    /// </summary>
    public class GoCacheOperationProgress : GoCache
    {
        public GoCacheOperationProgress ()
        {
            path = "Prefabs\\UI\\UIOperationProgress.prefab";
        }

        public override GameObject GetGo ()
        {
            GameObject go = base.GetGo ();
            // Local scale is reset after SetParent because reparenting while keeping world
            // transform can change it.
            go.transform.SetParent ( SingletonMonoBehaviour<UIService>.Instance.UiRoot.transform );
            go.transform.localScale = Vector3.one;
            // Sits 200 units below the root's origin in handheld mode and 300 below otherwise.
            go.transform.localPosition = new Vector3 ( 0, FTConfig.HandheldMode ? -200 : -300, 0 );
            return go;
        }
    }
}
