// Stand-in for Cinemachine's impulse sources: a camera shake that shakes nothing.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineImpulseSource : MonoBehaviour
    {
        // Camera shake is visual only: nothing listens to the impulse.
        public void GenerateImpulseAt(Vector3 position, Vector3 velocity)
        {
        }
    }

    public class CinemachineCollisionImpulseSource : CinemachineImpulseSource
    {
    }
}
