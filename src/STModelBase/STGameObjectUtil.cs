/*
 * Small GameObject helpers for setting a layer down a hierarchy, collecting renderers, and finding
 * a descendant transform by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
    // GameObject 的小工具
    public static class STGameObjectUtil
    {
        public static GameObject NewGameObject(string name)
        {
            return new GameObject(name);
        }

        // onlySelf 为 false 时连同全部子节点一起设置
        public static void SetLayer(GameObject go, int layer, bool onlySelf)
        {
            if (null == go)
            {
                return;
            }
            go.layer = layer;
            if (onlySelf)
            {
                return;
            }
            Transform trans = go.transform;
            for (int i = 0; i < trans.childCount; ++i)
            {
                // Depth-first recursion over children, one call per node in the hierarchy.
                SetLayer(trans.GetChild(i).gameObject, layer, false);
            }
        }

        // 对象及其子节点上的全部渲染器（含隐藏的）
        public static List<Renderer> GetGameObjectRenderer(GameObject go)
        {
            List<Renderer> renderers = new List<Renderer>();
            if (null != go)
            {
                // Passing true includes inactive children, and the object's own renderer is
                // included; a null object yields an empty list, never null.
                renderers.AddRange(go.GetComponentsInChildren<Renderer>(true));
            }
            return renderers;
        }

        // 在对象及其全部子节点中按名字找节点，找不到返回 null
        public static Transform GetGameObjectTransform(GameObject go, string name)
        {
            if (null == go || string.IsNullOrEmpty(name))
            {
                return null;
            }
            Transform[] transforms = go.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transforms.Length; ++i)
            {
                // Returns the first match in GetComponentsInChildren order, which starts with go
                // itself, so when names repeat the earliest in that order wins.
                if (transforms[i].name == name)
                {
                    return transforms[i];
                }
            }
            return null;
        }
    }
}
