/*
 * Controller that only sets its type to FIXED and otherwise uses CameraCtrl unchanged.
 */
namespace LORVETRO
{
    /// <summary>
    /// 固定位置摄像机：保持设置的位置和朝向
    /// </summary>
    public class FixedPositionCamCtrl : CameraCtrl
    {
        public FixedPositionCamCtrl()
        {
            CtrlType = CTRL_TYPE.FIXED;
        }
    }
}
