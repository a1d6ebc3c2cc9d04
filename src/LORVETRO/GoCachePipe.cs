using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 水管缓存
    /// </summary>
    public class GoCachePipe : GoCache
    {
        /// <summary>
        /// usePrefab is false, as it is for every Prop path cache here.
        /// </summary>
        public GoCachePipe ()
        {
            path = "Prefabs\\Characters\\Prop\\水管.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
        }
    }
}
