/*
 * Serializable set of four tunable camera values whose field initializers serve as defaults.
 * Nothing in this class reads or limits them.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 游戏摄像机参数（CameraSettingView 中可调），默认值同 GameCamCtrl
    /// </summary>
    [Serializable]
    public class CameraParameter
    {
        public float _defaultDistance = 4f;
        public float _defaultPitch = 5f;
        public float _defaultCamOffsetSpeed = 6f;
        public float _defaultCameraRotationSpeed = 0.001f;
    }
}
