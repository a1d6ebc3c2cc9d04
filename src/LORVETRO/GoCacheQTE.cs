/*
 * Caches QTE UI objects and attaches each retrieved one to the UIService UI root.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// QTE
    /// </summary>
    public class GoCacheQTE : GoCache
    {
        public GoCacheQTE ()
        {
            path = "Prefabs\\UI\\UIQTE.prefab";
        }
        public override GameObject GetGo ()
        {
            GameObject go = base.GetGo ();
            // Scale and position are reset after SetParent so the object sits at the root's origin
            // at unit scale, whatever world transform it had.
            go.transform.SetParent ( SingletonMonoBehaviour<UIService>.Instance.UiRoot.transform );
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            return go;
        }
    }
}
