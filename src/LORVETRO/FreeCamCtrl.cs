/*
 * A free-flying camera controller. OnCameraPush moves the position along Dir, Right and Up
 * according to bit flags in msg.param1. OnCamRotate turns pixel deltas into yaw and pitch and
 * rebuilds Dir from them. Reset seeds mYaw, mPitch and the position from the STCamera's transform,
 * so free flight starts where the camera already is.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class FreeCamCtrl : CameraCtrl
    {
        // -------------------------------------------------------------------------------------------
        const float CAM_MOVE_SPEED = 6.0f;
        // -------------------------------------------------------------------------------------------
        float mPitch = 15.0f; 
        float mYaw = 0.0f;
        /// <summary>
        /// The flags can be combined with OR. On each axis the first flag wins when both are set:
        /// forward beats back, left beats right and up beats down.
        /// </summary>
        public const uint PUSH_FORWARD = 0x0001;
        public const uint PUSH_BACK = 0x0002;
        public const uint PUSH_LEFT = 0x0004;
        public const uint PUSH_RIGHT = 0x0008;
        public const uint PUSH_UP = 0x0010;
        public const uint PUSH_DOWN = 0x0020;
        // -------------------------------------------------------------------------------------------
        public void OnCameraPush(STMsg msg)
        {

            Vector3 pos = Pos;
            // Speed is 6 units per second scaled by the frame time, not by Tick's deltime; at 60
            // fps each call moves 0.1 units.
            float moveDist = Time.deltaTime * CAM_MOVE_SPEED;
            uint cmd = (uint)msg.param1;

            if ((cmd & PUSH_FORWARD) != 0)
            {
                pos += Dir * moveDist;
            }
            else if ((cmd & PUSH_BACK) != 0)
            {
                pos -= Dir * moveDist;
            }

            if ((cmd & PUSH_LEFT) != 0)
            {
                pos -= Right * moveDist;
            }
            else if ((cmd & PUSH_RIGHT) != 0)
            {
                pos += Right * moveDist;
            }

            if ((cmd & PUSH_UP) != 0)
            {
                pos += Up * moveDist;
            }
            else if ((cmd & PUSH_DOWN) != 0)
            {
                pos -= Up * moveDist;
            }
            SetPos(pos);
        }

        // -------------------------------------------------------------------------------------------
        public override void OnCamRotate(STMsg msg)
        {
            float x = msg.param1;
            float y = msg.param2;
            mYaw += x * GetDegreePixcelRatioWidth();
            mYaw = ClipYawDegree(mYaw);
            // Pitch goes down as y goes up. Positive Euler x tilts the view downward, so a
            // positive y looks up.
            mPitch -= y * GetDegreePixcelRatioHeight();

            // Limiting pitch to ±89 keeps the direction off the vertical, where yaw would stop
            // meaning anything.
            MathUtil.Clamp(ref mPitch, -89.0f, 89.0f);
            Quaternion rot = Quaternion.Euler(mPitch, mYaw, 0);
            SetDir(rot * Vector3.forward);
        }
        // -------------------------------------------------------------------------------------------
        public override bool Reset()
        {
            STCamera camera = SingletonNewFirst<CamCtrlSystem>.Get().GetCamera();
            if(camera != null)
             {
                // DeltaAngle maps eulerAngles.x from 0..360 into -180..180, so 350 becomes -10.
                // Later rotations then clamp a small upward pitch instead of 350. No clamp is
                // applied here.
                mPitch = Mathf.DeltaAngle(0.0f, camera.Camera.transform.eulerAngles.x);
                mYaw = camera.Camera.transform.eulerAngles.y;
                Quaternion rot = Quaternion.Euler(mPitch, mYaw, 0);
                SetDir(rot * Vector3.forward);
                SetPos(camera.Camera.transform.position);
           }
            return base.Reset();
        }
        // -------------------------------------------------------------------------------------------

        /// @param deltime MS
        public override void Tick(uint deltime)
        {
            base.Tick(deltime);
        } 
    }
}
