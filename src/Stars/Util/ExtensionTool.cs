/*
 * Converts a 2D angle in degrees to a rotation about z; 90 turns +x onto +y.
 */
using UnityEngine;

namespace LORVETRO
{
    public static class ExtensionTool
    {
        // 平面上的角度（度）转为绕 z 轴的旋转
        public static Quaternion ToQuaternion(float angle)
        {
            return Quaternion.Euler(0, 0, angle);
        }
    }
}
