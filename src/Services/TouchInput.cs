/*
 * Thin static wrappers that read the on-screen joystick axes and the LB and Rt buttons from
 * EasyTouch's ETCInput by name. The names used here must match the names configured on the
 * controls.
 */
namespace LORVETRO
{
    /// <summary>
    /// 移动端触屏控件（EasyTouch，UIGameEtc 上的摇杆与按钮）的读取
    /// </summary>
    public static class TouchInput
    {
        // 摇杆轴名与按钮名
        private const string AxisH = "Horizontal";
        private const string AxisV = "Vertical";
        private const string ButtonLB = "LB";
        private const string ButtonRt = "Rt";

        public static float GetJoystickH()
        {
            return ETCInput.GetAxis(AxisH);
        }

        public static float GetJoystickV()
        {
            return ETCInput.GetAxis(AxisV);
        }

        public static bool GetLBDown()
        {
            return ETCInput.GetButtonDown(ButtonLB);
        }

        /// <summary>
        /// Reports Rt as held; the Down and Up variants ask ETCInput for the press and release
        /// events of the same button.
        /// </summary>
        public static bool GetTouchRt()
        {
            return ETCInput.GetButton(ButtonRt);
        }

        public static bool GetTouchRtDown()
        {
            return ETCInput.GetButtonDown(ButtonRt);
        }

        public static bool GetTouchRtUp()
        {
            return ETCInput.GetButtonUp(ButtonRt);
        }
    }
}
