// Stand-in for NGUI's UIWidget: a rectangle with colour, size and depth; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
    // Same order as NGUI (prefab data may hold the numbers).
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] protected Material mMat;

    protected bool mChanged = true;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                mColor = value;
                mChanged = true;
            }
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            color = c;
        }
    }

    public virtual int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value < 2 ? 2 : value;
            mChanged = true;
        }
    }

    public virtual int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value < 2 ? 2 : value;
            mChanged = true;
        }
    }

    public int depth
    {
        get { return mDepth; }
        // Only stores the number; NGUI's setter also re-adds the widget to its panel so drawing
        // follows the new depth.
        set { mDepth = value; }
    }

    public virtual Material material
    {
        get { return mMat; }
        // Keeps the material in mMat; NGUI's base widget returns null and throws
        // NotImplementedException on set, leaving materials to subclasses.
        set { mMat = value; }
    }

    public virtual void MarkAsChanged()
    {
        mChanged = true;
    }

    // Size in the widget's own space.
    public Vector2 localSize
    {
        get
        {
            Vector3[] c = localCorners;
            return c[2] - c[0];
        }
    }

    // Corners in the widget's own space (bottom-left, top-left, top-right, bottom-right), from the pivot.
    protected Vector3[] localCorners
    {
        get
        {
            int w = width;
            int h = height;
            Vector2 po = NGUITools.GetPivotOffset(mPivot);
            float x0 = -po.x * w;
            float y0 = -po.y * h;
            float x1 = x0 + w;
            float y1 = y0 + h;
            return new Vector3[]
            {
                new Vector3(x0, y0, 0f),
                new Vector3(x0, y1, 0f),
                new Vector3(x1, y1, 0f),
                new Vector3(x1, y0, 0f),
            };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            Transform t = transform;
            for (int i = 0; i < 4; i++)
            {
                c[i] = t.TransformPoint(c[i]);
            }
            return c;
        }
    }
}
