// Stand-in for NGUI's UICamera: the UI camera and the id of the touch being handled (-1 left mouse, -2 right, -100 none).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> s_List = new List<UICamera>();

    public static int currentTouchID = -100;

    // How far the touch being dragged moved this frame, in UI pixels: always zero (the host's drags put the pointer at a
    // point across the dragged widget, Host.DragPoint, with no delta).
    internal static Vector2 dragDelta = Vector2.zero;

    // The camera of the first active UICamera.
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in s_List)
            {
                if (c != null && c.isActiveAndEnabled)
                {
                    return c.GetComponent<Camera>();
                }
            }
            return null;
        }
    }

    void OnEnable()
    {
        s_List.Add(this);
    }

    void OnDisable()
    {
        s_List.Remove(this);
    }

    // Runs a click handler as NGUI does for a left mouse click: currentTouchID is -1 meanwhile.
    internal static void AsLeftClick(System.Action handler)
    {
        int old = currentTouchID;
        currentTouchID = -1;
        try
        {
            handler();
        }
        finally
        {
            currentTouchID = old;
        }
    }
}
