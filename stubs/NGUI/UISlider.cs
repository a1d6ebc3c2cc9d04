// Stand-in for NGUI's UISlider: a progress bar the player drags.
using UnityEngine;

public class UISlider : UIProgressBar
{
    // Message sent by the host while the bar is dragged: the value follows the pointer across the bar.
    void OnDrag(Vector2 delta)
    {
        UICamera.AsLeftClick(() => value = Host.DragPoint);
    }
}
