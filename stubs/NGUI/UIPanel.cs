// Stand-in for NGUI's UIPanel: holds depth, alpha, sorting and its clip region; draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Vector4 mClipRange = Vector4.zero;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] string mSortingLayerName;
    [SerializeField] int mSortingOrder;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    // Clip rectangle: centre (x, y) and size (z, w) in the panel's space.
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    public string sortingLayerName
    {
        get { return mSortingLayerName; }
        set { mSortingLayerName = value; }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { mSortingOrder = value; }
    }

    // Whether the panel clips (it has a clip region of its own).
    internal bool clipping
    {
        get { return mClipRange.z > 0f && mClipRange.w > 0f; }
    }

    // The visible rectangle in the panel's space: the clip region moved by the offset, or the screen.
    internal Vector4 finalClipRegion
    {
        get
        {
            if (clipping)
            {
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
            }
            return new Vector4(0f, 0f, Screen.width, Screen.height);
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            float x0 = r.x - 0.5f * r.z;
            float y0 = r.y - 0.5f * r.w;
            float x1 = x0 + r.z;
            float y1 = y0 + r.w;
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)),
                t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }
}
