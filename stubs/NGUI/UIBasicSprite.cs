// Stand-in for NGUI's UIBasicSprite: the shared part of UISprite and UITexture.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    // Same order as NGUI.
    public enum Type
    {
        Simple,
    }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;

    public virtual Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
    }
}
