/*
 * Moves objects under a shared "Stars" root, creating the root when it is missing.
 */
using UnityEngine;

namespace Stars
{
    public static class CommonData
    {
        private static Transform starsParent_;

        // 把（世界坐标的）特效等对象移到公共节点 "Stars" 下，保持世界位置，不随原父节点销毁
        public static void SetStarsParent(Component component)
        {
            // This also holds after the root has been destroyed, for example by a scene load. A
            // destroyed Unity object compares equal to null, so a new root is made.
            if (starsParent_ == null)
            {
                starsParent_ = new GameObject("Stars").transform;
            }
            component.transform.SetParent(starsParent_, true);
        }
    }
}
