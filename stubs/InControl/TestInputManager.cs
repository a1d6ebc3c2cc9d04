// Stand-in for InControl's TestInputManager script (FTMain adds it when setupConfig.testInput is set).
using UnityEngine;

namespace InControl
{
    // InControl's device test overlay only draws the attached pads; none is attached here and nothing is drawn.
    public class TestInputManager : MonoBehaviour
    {
    }
}
