// Stand-in for Cinemachine's CinemachineVirtualCamera and LensSettings: it holds the values set on it; the most recently
// enabled one is live, and CinemachineBrain moves the camera to it.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        static readonly List<CinemachineVirtualCamera> s_Enabled = new List<CinemachineVirtualCamera>();

        public LensSettings m_Lens;

        public Transform Follow { get; set; }

        // the live virtual camera: the last one enabled that is still enabled
        internal static CinemachineVirtualCamera Live
        {
            get { return s_Enabled.Count > 0 ? s_Enabled[s_Enabled.Count - 1] : null; }
        }

        void OnEnable()
        {
            s_Enabled.Remove(this);
            s_Enabled.Add(this);
        }

        void OnDisable()
        {
            s_Enabled.Remove(this);
        }
    }
}
