/*
 * Pairs a loaded asset with the path it was requested by, records which objects hold it, and
 * clones it when it is a prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
    // 已加载的资源：mainObject 为资源本身，bundleName 为资源路径
    public class AssetBundleInfo
    {
        public UnityEngine.Object mainObject;
        public string bundleName;

        // 持有此资源的对象
        private readonly HashSet<object> owners_ = new HashSet<object>();

        public AssetBundleInfo(string bundleName, UnityEngine.Object mainObject)
        {
            this.bundleName = bundleName;
            this.mainObject = mainObject;
        }

        public void Retain(object owner)
        {
            // The owners are kept in a HashSet, so retaining twice with the same owner records it
            // once.
            owners_.Add(owner);
        }

        // 实例化预制体；资源不是 GameObject 时返回 null
        public GameObject Instantiate()
        {
            GameObject prefab = mainObject as GameObject;
            if (prefab == null)
            {
                return null;
            }
            // Each call returns a new clone; this method never places the cached prefab itself in
            // the scene.
            return UnityEngine.Object.Instantiate(prefab);
        }
    }
}
