// Stand-in for NGUI's UITweener: runs a tween in Update (or FixedUpdate) over its duration and calls onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    // Same order as NGUI.
    public enum Method
    {
        Linear,
        EaseIn,
    }

    // Same order as NGUI.
    public enum Style
    {
        Once,
        Loop,
    }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public bool useFixedUpdate;
    public float duration = 1f;
    /// <summary>
    /// NGUI's onFinished is a public list; here it is private, and SetOnFinished is the only way
    /// in.
    /// </summary>
    List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted;
    float mAmountPerDelta = 1000f;
    float mFactor;

    float amountPerDelta
    {
        get
        {
            if (duration == 0f)
            {
                return 1000f;
            }
            float apd = 1f / duration;
            return mAmountPerDelta < 0f ? -apd : apd;
        }
    }

    void Start()
    {
        DoUpdate();
    }

    void Update()
    {
        if (!useFixedUpdate)
        {
            DoUpdate();
        }
    }

    void FixedUpdate()
    {
        if (useFixedUpdate)
        {
            DoUpdate();
        }
    }

    void DoUpdate()
    {
        float delta = ignoreTimeScale && !useFixedUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            // The first step only places the tween at its start.
            delta = 0f;
            mStarted = true;
        }
        mAmountPerDelta = amountPerDelta;
        mFactor += mAmountPerDelta * delta;

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            // NGUI sets UITweener.current to this tweener while onFinished runs and drops one-shot
            // delegates afterwards. This stub does neither.
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    void Sample(float factor, bool isFinished)
    {
        float val = Mathf.Clamp01(factor);
        if (method == Method.EaseIn)
        {
            val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
        }
        OnUpdate(val, isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void PlayForward()
    {
        mAmountPerDelta = Mathf.Abs(amountPerDelta);
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
        DoUpdate();
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = amountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>
    /// NGUI's Begin also clears onFinished and resets the animation curve. This stub keeps any
    /// onFinished delegates already set, and it has no curve.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
