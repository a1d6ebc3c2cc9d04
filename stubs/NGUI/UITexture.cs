// Stand-in for NGUI's UITexture: a widget that shows one texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Vector4 mBorder = Vector4.zero;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Vector4 border
    {
        get { return mBorder; }
        set { mBorder = value; }
    }
}
