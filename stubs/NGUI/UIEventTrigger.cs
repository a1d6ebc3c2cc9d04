// Stand-in for NGUI's UIEventTrigger: lists of EventDelegates per event; a click runs onPress, onRelease, onClick.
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

    // Message sent by the host when the object is clicked: as in NGUI, the press and release come first.
    public void OnClick()
    {
        UICamera.AsLeftClick(() =>
        {
            EventDelegate.Execute(onPress);
            EventDelegate.Execute(onRelease);
            EventDelegate.Execute(onClick);
        });
    }
}
