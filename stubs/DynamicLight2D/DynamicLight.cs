// Stand-in for the DynamicLight2D asset's light: it holds its radius and lights nothing.
using UnityEngine;

namespace DynamicLight2D
{
    public class DynamicLight : MonoBehaviour
    {
        public float LightRadius;
    }
}
