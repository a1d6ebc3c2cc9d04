/*
 * Static reads of the currently active InControl device. Each button method looks up one control
 * and returns either whether it is held (IsPressed) or whether it went down this frame
 * (WasPressed). Analog methods return the control's Value, and Viberate passes strengths to the
 * device. Confirm and cancel are chosen from the saved confirm style, so the same calls work
 * whether A or B confirms. Nothing is cached, and every call goes through
 * InputManager.ActiveDevice.
 */
using InControl;

namespace LORVETRO
{
    /// <summary>
    /// 手柄的物理按键读取（InControl 当前设备，按 Xbox 键名：A=Action1，B=Action2，X=Action3，Y=Action4）
    /// 功能到按键的映射（系统存档中的键位）由 InputService.InitHandlerKeyMapInput 处理；确认/取消键随系统存档的 confirmStyle
    /// </summary>
    public static class HandleInput
    {
        /// <summary>
        /// The device is looked up afresh on every call, so switching controllers takes effect at
        /// once.
        /// </summary>
        private static InputControl Control(InputControlType type)
        {
            return InputManager.ActiveDevice.GetControl(type);
        }

        #region 按键
        /// <summary>
        /// The held form is true every frame the button is down; each Down variant is true only on
        /// the frame of the press.
        /// </summary>
        public static bool GetA()
        {
            return Control(InputControlType.Action1).IsPressed;
        }

        public static bool GetADown()
        {
            return Control(InputControlType.Action1).WasPressed;
        }

        public static bool GetB()
        {
            return Control(InputControlType.Action2).IsPressed;
        }

        public static bool GetBDown()
        {
            return Control(InputControlType.Action2).WasPressed;
        }

        public static bool GetX()
        {
            return Control(InputControlType.Action3).IsPressed;
        }

        public static bool GetXDown()
        {
            return Control(InputControlType.Action3).WasPressed;
        }

        public static bool GetY()
        {
            return Control(InputControlType.Action4).IsPressed;
        }

        public static bool GetYDown()
        {
            return Control(InputControlType.Action4).WasPressed;
        }

        public static bool GetLB()
        {
            return Control(InputControlType.LeftBumper).IsPressed;
        }

        public static bool GetLBDown()
        {
            return Control(InputControlType.LeftBumper).WasPressed;
        }

        public static bool GetRB()
        {
            return Control(InputControlType.RightBumper).IsPressed;
        }

        public static bool GetRBDown()
        {
            return Control(InputControlType.RightBumper).WasPressed;
        }

        /// <summary>
        /// Only a press edge is offered for clicking the right stick; there is no held form.
        /// </summary>
        public static bool GetRightStickDown()
        {
            return Control(InputControlType.RightStickButton).WasPressed;
        }

        /// <summary>
        /// 开始键（Start/Menu/Options）
        /// </summary>
        public static bool GetStartDown()
        {
            return Control(InputControlType.Command).WasPressed;
        }

        /// <summary>
        /// PS4 触摸板按下
        /// </summary>
        public static bool GetTouchPadDown()
        {
            return Control(InputControlType.TouchPadButton).WasPressed;
        }

        /// <summary>
        /// 手柄任意键按下
        /// </summary>
        public static bool CheckHandleKeyDown()
        {
            // Covers every button on the active device, including those with no method here.
            return InputManager.ActiveDevice.AnyButtonWasPressed;
        }
        #endregion

        #region 确认/取消
        /// <summary>
        /// Read from the save on each call, so a change of style applies right away.
        /// </summary>
        private static bool IsAConfirm()
        {
            return SaveService.GetConfirmStyle() == EConfirmStyle.A确认B取消;
        }

        public static bool GetOkDown()
        {
            // With A confirming, OK is A; in the other style OK is B.
            return IsAConfirm() ? GetADown() : GetBDown();
        }

        public static bool GetCancel()
        {
            // Cancel is always the button OK isn't: B when A confirms, A otherwise. This is the
            // held form, and GetCancelDown is the press form.
            return IsAConfirm() ? GetB() : GetA();
        }

        public static bool GetCancelDown()
        {
            return IsAConfirm() ? GetBDown() : GetADown();
        }
        #endregion

        #region 扳机、摇杆、十字键（-1 到 1，右/上为正；扳机 0 到 1）
        public static float GetTriggerLeft()
        {
            return Control(InputControlType.LeftTrigger).Value;
        }

        public static float GetTriggerRight()
        {
            return Control(InputControlType.RightTrigger).Value;
        }

        public static float GetLeftStickH()
        {
            return Control(InputControlType.LeftStickX).Value;
        }

        public static float GetLeftStickV()
        {
            return Control(InputControlType.LeftStickY).Value;
        }

        public static float GetRightStickH()
        {
            return Control(InputControlType.RightStickX).Value;
        }

        public static float GetRightStickV()
        {
            return Control(InputControlType.RightStickY).Value;
        }

        public static float GetCrossX()
        {
            return Control(InputControlType.DPadX).Value;
        }

        public static float GetCrossY()
        {
            return Control(InputControlType.DPadY).Value;
        }
        #endregion

        /// <summary>
        /// 震动：左右马达强度 0 到 1，(0, 0) 停止
        /// </summary>
        public static void Viberate(float leftMotor, float rightMotor)
        {
            // Only the active device vibrates, not any other connected controller.
            InputManager.ActiveDevice.Vibrate(leftMotor, rightMotor);
        }
    }
}
