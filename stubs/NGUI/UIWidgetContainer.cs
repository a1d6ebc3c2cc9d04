// Stand-in for NGUI's UIWidgetContainer: the common base of grids, toggles, popups and bars.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
