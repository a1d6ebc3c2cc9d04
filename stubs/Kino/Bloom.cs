// Stand-in for Kino's Bloom image effect: a component that draws nothing.
using UnityEngine;

namespace Kino
{
    public class Bloom : MonoBehaviour
    {
    }
}
