// Stand-in for NGUI's UIRoot: the top of the UI and its pixel scale.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    // The game's UI is laid out for a 1080-pixel-high screen (UIDragScrollView2 works with 540 = 1080 / 2).
    const int manualHeight = 1080;

    // How many UI pixels one screen pixel is.
    public float pixelSizeAdjustment
    {
        get
        {
            int h = Screen.height;
            return h > 0 ? (float)manualHeight / h : 1f;
        }
    }
}
