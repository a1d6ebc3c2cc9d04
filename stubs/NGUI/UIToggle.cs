// Stand-in for NGUI's UIToggle: an on/off value; a click flips it; onChange runs when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    [SerializeField] bool mIsActive;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value)
            {
                return;
            }
            mIsActive = value;
            // Unlike NGUI, UIToggle.current is not set around this call and no toggle group is
            // updated.
            EventDelegate.Execute(onChange);
        }
    }

    // Message sent by the host when the object is clicked; as in NGUI, a disabled toggle does not flip.
    public void OnClick()
    {
        if (enabled)
        {
            UICamera.AsLeftClick(() => value = !value);
        }
    }
}
