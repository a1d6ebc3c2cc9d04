// Stand-in for NGUI's UISpriteAnimation: steps a UISprite through the atlas sprites whose names start with the prefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] int mFPS = 30;
    [SerializeField] string mPrefix = "";
    [SerializeField] bool mLoop = true;

    UISprite mSprite;
    float mDelta;
    int mIndex;
    bool mActive = true;
    readonly List<string> mSpriteNames = new List<string>();

    public int frameIndex
    {
        get { return mIndex; }
        set { mIndex = value; }
    }

    public int framesPerSecond
    {
        get { return mFPS; }
        set { mFPS = value; }
    }

    public void Play()
    {
        mActive = true;
        RebuildSpriteList();
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0)
        {
            return;
        }
        // Always scaled Time.deltaTime here, while NGUI can use unscaled real time; a frame change
        // below only sets spriteName, without NGUI's optional pixel-perfect snap.
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        while (rate < mDelta)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                mIndex = 0;
                mActive = mLoop;
            }
            if (mActive)
            {
                mSprite.spriteName = mSpriteNames[mIndex];
            }
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        mSpriteNames.Clear();
        if (mSprite == null || mSprite.atlas == null)
        {
            return;
        }
        foreach (UISpriteData s in mSprite.atlas.spriteList)
        {
            if (string.IsNullOrEmpty(mPrefix) || s.name.StartsWith(mPrefix))
            {
                mSpriteNames.Add(s.name);
            }
        }
        mSpriteNames.Sort();
    }
}
