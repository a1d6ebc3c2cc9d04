// Stand-in for Cinemachine's CinemachineVirtualCamera and LensSettings: it holds the values set on it and moves no camera.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens;

        public Transform Follow { get; set; }
    }
}
