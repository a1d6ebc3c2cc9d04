// Stand-in for NGUI's UIAnchor: keeps its object at a side of the container widget (or of the screen), plus a pixel offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    // Same order as NGUI.
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public GameObject container;
    public Side side = Side.Center;
    public bool runOnlyOnce = true;
    public Vector2 pixelOffset = Vector2.zero;

    void Update()
    {
        Transform t = transform;
        Transform parent = t.parent;
        // Only a UIWidget on the container is used here. NGUI's UIAnchor can also anchor to a
        // clipping UIPanel on the container, and without a container it works from the UI camera's
        // screen rectangle.
        UIWidget widget = container != null ? container.GetComponent<UIWidget>() : null;
        Vector3 local;
        if (widget != null)
        {
            Vector3[] c = widget.worldCorners;
            Vector3 world = Vector3.Lerp(c[0], c[2], 0.5f);
            Vector2 f = SideFactor(side);
            world.x = Mathf.Lerp(c[0].x, c[2].x, f.x);
            world.y = Mathf.Lerp(c[0].y, c[2].y, f.y);
            local = parent != null ? parent.InverseTransformPoint(world) : world;
        }
        else
        {
            // No container widget: the screen, centred on the parent, in UI pixels.
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            float adj = root != null ? root.pixelSizeAdjustment : 1f;
            Vector2 f = SideFactor(side);
            float w = Screen.width * adj;
            float h = Screen.height * adj;
            local = new Vector3((f.x - 0.5f) * w, (f.y - 0.5f) * h, 0f);
        }
        local.x += pixelOffset.x;
        local.y += pixelOffset.y;
        local.z = t.localPosition.z;
        t.localPosition = local;

        if (runOnlyOnce)
        {
            enabled = false;
        }
    }

    // x 0 left .. 1 right, y 0 bottom .. 1 top.
    static Vector2 SideFactor(Side s)
    {
        switch (s)
        {
            case Side.BottomLeft: return new Vector2(0f, 0f);
            case Side.Left: return new Vector2(0f, 0.5f);
            case Side.TopLeft: return new Vector2(0f, 1f);
            case Side.Top: return new Vector2(0.5f, 1f);
            case Side.TopRight: return new Vector2(1f, 1f);
            case Side.Right: return new Vector2(1f, 0.5f);
            case Side.BottomRight: return new Vector2(1f, 0f);
            case Side.Bottom: return new Vector2(0.5f, 0f);
            default: return new Vector2(0.5f, 0.5f);
        }
    }
}
