// Stand-in for NGUI's UIProgressBar: a value from 0 to 1; onChange runs once when it starts and when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    [SerializeField] protected float mValue = 1f;
    float mAlpha = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    void Start()
    {
        EventDelegate.Execute(onChange);
    }

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v)
            {
                return;
            }
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    // The alpha of the bar's widgets.
    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = value;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
            {
                w.alpha = value;
            }
        }
    }

    // Whether the bar can be used: its collider is on.
    public bool isColliderEnabled
    {
        get
        {
            Collider2D c = GetComponent<Collider2D>();
            return c != null && c.enabled;
        }
    }
}
