// Stand-in for EasyTouch Controls (ETCButton, ETCJoystick, ETCInput): on-screen touch controls that nobody touches here.
using UnityEngine;

public class ETCButton : MonoBehaviour
{
    public Sprite normalSprite;
    public Sprite pressedSprite;
}

public class ETCJoystick : MonoBehaviour
{
}

public class ETCInput
{
    // The host has no touch screen, so no on-screen button is ever released.
    public static bool GetButtonUp(string buttonName)
    {
        return false;
    }

    public static bool GetButton(string buttonName)
    {
        return false;
    }

    public static bool GetButtonDown(string buttonName)
    {
        return false;
    }

    /// <summary>
    /// Always 0 here; EasyTouch returns the named control's axis value.
    /// </summary>
    public static float GetAxis(string axisName)
    {
        return 0f;
    }
}
