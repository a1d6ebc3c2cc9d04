// Stand-in for InControl (InputManager, InputDevice, InputControl): the host has no gamepad, so no control is ever pressed.
namespace InControl
{
    public enum InputControlType
    {
        Select
    }

    public class OneAxisInputControl
    {
        public bool WasPressed { get; private set; }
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
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice { get; } = new InputDevice();
    }
}
