// Stand-in for NGUI's UILabel: holds its text and style; its size follows the text when it resizes itself.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    // Same order as NGUI (game data casts numbers to it).
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    // Same order as NGUI.
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    // NGUI's inline codes: [rrggbb], [rrggbbaa], [-], [b], [i], [u], [s], [c], [sub], [sup], [url=...] and their ends.
    static readonly Regex s_Codes = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[biusc]|/?sub|/?sup|url=[^\]]*|/url)\]");

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] UIFont mFont;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    [SerializeField] Vector2 mEffectDistance = Vector2.one;
    [SerializeField] int mSpacingX;
    [SerializeField] int mSpacingY;
    [SerializeField] bool mOverflowEllipsis;

    public string text
    {
        get { return mText; }
        set
        {
            string v = value ?? "";
            if (mText != v)
            {
                mText = v;
                mChanged = true;
            }
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = value;
            mChanged = true;
        }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set
        {
            mFont = value;
            mChanged = true;
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            mChanged = true;
        }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set { mAlignment = value; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public Vector2 effectDistance
    {
        get { return mEffectDistance; }
        set { mEffectDistance = value; }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set
        {
            mSpacingX = value;
            mChanged = true;
        }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set
        {
            mSpacingY = value;
            mChanged = true;
        }
    }

    /// <summary>
    /// Stored only: this stub never adds an ellipsis, whereas NGUI's label ends clipped text with
    /// one when this is set.
    /// </summary>
    public bool overflowEllipsis
    {
        get { return mOverflowEllipsis; }
        set { mOverflowEllipsis = value; }
    }

    public override int width
    {
        get
        {
            if (mChanged)
            {
                ProcessText();
            }
            return mWidth;
        }
        set { base.width = value; }
    }

    public override int height
    {
        get
        {
            if (mChanged)
            {
                ProcessText();
            }
            return mHeight;
        }
        set { base.height = value; }
    }

    // Measures the text when the label resizes itself: a full-width glyph is fontSize wide, others half of it.
    public void ProcessText()
    {
        mChanged = false;
        // Under ShrinkContent or ClampContent, NGUI's label shrinks or clips the text to fit. Here
        // these modes change nothing, and the size stays as set.
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
        {
            return;
        }
        string plain = s_Codes.Replace(mText, "");
        string[] lines = plain.Split('\n');
        int lineCount = 0;
        float widest = 0f;
        foreach (string line in lines)
        {
            float w = 0f;
            int inLine = 0;
            foreach (char ch in line)
            {
                // Widths are estimated from the character code rather than measured from the font
                // as NGUI does. For example, with fontSize 16 and spacingX 0, "ab" is 16 wide, and
                // so is a single character above 0x2E7F.
                float cw = (ch > 0x2E7F ? mFontSize : mFontSize * 0.5f) + mSpacingX;
                // This breaks a line between any two characters once it passes mWidth, while NGUI
                // prefers to break at spaces.
                if (mOverflow == Overflow.ResizeHeight && inLine > 0 && w + cw > mWidth)
                {
                    lineCount++;
                    w = 0f;
                    inLine = 0;
                }
                w += cw;
                inLine++;
            }
            widest = Mathf.Max(widest, w);
            lineCount++;
        }
        int h = lineCount * mFontSize + (lineCount - 1) * mSpacingY;
        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Mathf.Max(2, Mathf.CeilToInt(widest));
        }
        mHeight = Mathf.Max(2, h);
    }
}
