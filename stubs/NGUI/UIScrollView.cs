// Stand-in for NGUI's UIScrollView: moves its panel's content; tells whether the content is larger than the view.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    // Same order as NGUI.
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public Movement movement = Movement.Horizontal;

    UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
    }

    public bool shouldMoveHorizontally
    {
        get
        {
            Vector2 size = ContentSize();
            UIPanel p = panel;
            float view = p.finalClipRegion.z - (p.clipping ? p.clipSoftness.x * 2f : 0f);
            return Mathf.RoundToInt(size.x - view) > 0;
        }
    }

    public bool shouldMoveVertically
    {
        get
        {
            Vector2 size = ContentSize();
            UIPanel p = panel;
            float view = p.finalClipRegion.w - (p.clipping ? p.clipSoftness.y * 2f : 0f);
            return Mathf.RoundToInt(size.y - view) > 0;
        }
    }

    // The scroll bars are not linked to the view here; the content is measured again at each query.
    public void UpdatePosition()
    {
        mPanel = GetComponent<UIPanel>();
    }

    // Drags the content by the current drag delta. On a side marked in onLimit (x left, y right, z bottom, w top), a move
    // further past that side is scaled by the same component of factor.
    public void Drag(bool dampOnLimit, Vector4 onLimit, Vector4 factor)
    {
        Vector2 d = UICamera.dragDelta;
        if (!canMoveHorizontally)
        {
            d.x = 0f;
        }
        if (!canMoveVertically)
        {
            d.y = 0f;
        }
        if (dampOnLimit)
        {
            if (d.x > 0f && onLimit.x > 0f)
            {
                d.x *= factor.x;
            }
            if (d.x < 0f && onLimit.y > 0f)
            {
                d.x *= factor.y;
            }
            if (d.y > 0f && onLimit.z > 0f)
            {
                d.y *= factor.z;
            }
            if (d.y < 0f && onLimit.w > 0f)
            {
                d.y *= factor.w;
            }
        }
        if (d == Vector2.zero)
        {
            return;
        }
        transform.localPosition += new Vector3(d.x, d.y, 0f);
        UIPanel p = panel;
        if (p != null)
        {
            Vector2 co = p.clipOffset;
            co.x -= d.x;
            co.y -= d.y;
            p.clipOffset = co;
        }
    }

    // Size of the active widgets under the view, in the panel's space.
    Vector2 ContentSize()
    {
        Transform pt = transform;
        bool any = false;
        Vector2 min = Vector2.zero;
        Vector2 max = Vector2.zero;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled)
            {
                continue;
            }
            foreach (Vector3 c in w.worldCorners)
            {
                Vector3 v = pt.InverseTransformPoint(c);
                if (!any)
                {
                    min = new Vector2(v.x, v.y);
                    max = min;
                    any = true;
                }
                else
                {
                    min = new Vector2(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y));
                    max = new Vector2(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y));
                }
            }
        }
        return max - min;
    }
}
