/*
 * Returns the component of type T on the transform's own object, and adds one only when none is
 * there. Repeated calls on a pooled object therefore reuse the same component.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 特效、缓存物体上挂组件：已有就取已有的，没有就加上（缓存池里的物体反复使用时不重复添加）
    /// </summary>
    public static class TransformExtensions
    {
        public static T GetOrAddComponent<T>(this Transform trans) where T : Component
        {
            // Only the object itself is searched, not its children or parents.
            T component = trans.GetComponent<T>();
            if (component == null)
            {
                component = trans.gameObject.AddComponent<T>();
            }
            return component;
        }
    }
}
