// Stand-in for InControl (InputManager, InputDevice, InputControl): the host has no gamepad, so no control is ever pressed.
namespace InControl
{
    public enum InputControlType
    {
        Select,
        Action1,
        Action2,
        Action3,
        Action4,
        LeftBumper,
        RightBumper,
        LeftTrigger,
        RightTrigger,
        LeftStickX,
        LeftStickY,
        RightStickX,
        RightStickY,
        RightStickButton,
        DPadX,
        DPadY,
        Command,
        TouchPadButton
    }

    public class OneAxisInputControl
    {
        public bool WasPressed { get; private set; }
        public bool IsPressed { get; private set; }
        public float Value { get; private set; }
    }

    public class InputControl : OneAxisInputControl
    {
    }

    public class InputDevice
    {
        private readonly InputControl control = new InputControl();

        // No pad is attached: every control of this device stays released.
        public InputControl GetControl(InputControlType controlType)
        {
            return control;
        }

        public bool AnyButtonWasPressed
        {
            get { return false; }
        }

        public void Vibrate(float leftMotor, float rightMotor)
        {
        }
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; } = new InputDevice();
    }
}
