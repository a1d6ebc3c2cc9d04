// Stand-in for Cinemachine's CinemachineBrain: each LateUpdate the camera it sits on takes the live virtual camera's x and y.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
        void LateUpdate()
        {
            CinemachineVirtualCamera live = CinemachineVirtualCamera.Live;
            if (live == null)
            {
                return;
            }
            Vector3 from = live.transform.position;
            transform.position = new Vector3(from.x, from.y, transform.position.z);
        }
    }
}
