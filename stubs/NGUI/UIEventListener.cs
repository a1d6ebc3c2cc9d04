// Stand-in for NGUI's UIEventListener: delegates called when its object is clicked.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    // Message sent by the host when the object is clicked.
    public void OnClick()
    {
        if (onClick != null)
        {
            UICamera.AsLeftClick(() => onClick(gameObject));
        }
    }
}
