// Stand-in for NGUI's SpringPanel: springs a panel to a position, moving its clip offset the other way.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    Vector3 target = Vector3.zero;
    float strength = 10f;
    UIPanel mPanel;

    /// <summary>
    /// NGUI's SpringPanel also has an onFinished callback that runs when the spring arrives, and
    /// Begin clears it. This stub has no such callback, so nothing is notified at the end.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        if (mPanel == null)
        {
            mPanel = GetComponent<UIPanel>();
        }
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, target, SpringLerp(strength, Time.unscaledDeltaTime));
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        t.localPosition = after;
        if (mPanel != null)
        {
            Vector3 offset = after - before;
            Vector2 cr = mPanel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            mPanel.clipOffset = cr;
        }
    }

    // NGUI's spring: per millisecond, 0.1% times strength of the remaining way.
    static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f)
        {
            deltaTime = 1f;
        }
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        return 1f - Mathf.Pow(1f - 0.001f * strength, ms);
    }
}
