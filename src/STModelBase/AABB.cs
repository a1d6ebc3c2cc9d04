/*
 * Mins and Maxs are stored, not computed on read, so CompleteMinsMaxs must run after Center or
 * Extents change; center (0,1,0) with extents (1,1,1) gives (-1,0,-1) and (1,2,1).
 */
using UnityEngine;

namespace Stars
{
    // 轴对齐包围盒：由中心和半长（Extents）算出最小点和最大点
    public struct AABB
    {
        public Vector3 Center;
        public Vector3 Extents;
        public Vector3 Mins;
        public Vector3 Maxs;

        public void Clear()
        {
            Center = Vector3.zero;
            Extents = Vector3.zero;
            Mins = Vector3.zero;
            Maxs = Vector3.zero;
        }

        // 由中心和半长算出最小点和最大点
        public void CompleteMinsMaxs()
        {
            Mins = Center - Extents;
            Maxs = Center + Extents;
        }
    }
}
