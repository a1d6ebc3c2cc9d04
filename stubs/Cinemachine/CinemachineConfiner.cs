// Stand-in for Cinemachine's CinemachineConfiner: it holds the bounding shape; nothing is confined.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineConfiner : MonoBehaviour
    {
        public Collider2D m_BoundingShape2D;

        // No confiner path is cached by the stand-in.
        public void InvalidatePathCache()
        {
        }
    }
}
