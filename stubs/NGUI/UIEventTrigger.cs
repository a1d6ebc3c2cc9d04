// Stand-in for NGUI's UIEventTrigger: lists of EventDelegates per event; a click runs onPress, then onRelease and onClick.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onHoverOver = new List<EventDelegate>();
    public List<EventDelegate> onHoverOut = new List<EventDelegate>();
    public List<EventDelegate> onPress = new List<EventDelegate>();
    public List<EventDelegate> onRelease = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public List<EventDelegate> onDragOver = new List<EventDelegate>();
    public List<EventDelegate> onDragOut = new List<EventDelegate>();

    // Messages sent by the host for a mouse click, as NGUI sends them: the press on one frame, the release and click on the next.
    public void OnPress(bool pressed)
    {
        UICamera.AsLeftClick(() => EventDelegate.Execute(pressed ? onPress : onRelease));
    }

    public void OnClick()
    {
        UICamera.AsLeftClick(() => EventDelegate.Execute(onClick));
    }
}
