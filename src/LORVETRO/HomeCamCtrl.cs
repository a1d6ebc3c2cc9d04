/*
 * Home camera with a 2D and a 3D state, toggled by ChangeState. Rotation input always turns yaw,
 * but changes pitch only in the 3D state. The pitch is clamped to ±89 so the view never flips over
 * the vertical. Each rotation rebuilds the direction from pitch and yaw and passes it to the base
 * class through SetDir.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	//家园摄像机控制
	public class HomeCamCtrl : CameraCtrl
	{

		public enum State
		{
			CAMERA_2D = 0,
			CAMERA_3D = 1,
		};

		private const float CAM_MOVE_SPEED = 25.0f;

		private float limitMaxX = 0;
		private float limitMaxZ = 0;
		private float limitMinX = 0;
		private float limitMinZ = 0;

		private float mPitch = 15;

		private float mYaw = 0;

		private State state = State.CAMERA_2D;

		public void ChangeState()
		{
			if (state == State.CAMERA_2D)
			{
				state = State.CAMERA_3D;
			}
			else if (state == State.CAMERA_3D)
			{
				state = State.CAMERA_2D;
				ChangeTo2D();
			}
		}

		private void ChangeTo2D()
		{
		}

		public void Init()
		{
		}

		public bool is3DState()
		{
			return state == State.CAMERA_3D;
		}

		public void OnCameraPush(STMsg msg)
		{
		}

		/// <summary>
		/// Pixel deltas from param1 and param2 become degrees through the base class ratios. In the
		/// 2D state pitch keeps its last value, which starts at 15.
		/// </summary>
		public override void OnCamRotate(STMsg msg)
		{
			float deltaYaw = msg.param1;
			float deltaPitch = msg.param2;
			mYaw += deltaYaw * GetDegreePixcelRatioWidth();
			mYaw = ClipYawDegree(mYaw);
			if (state == State.CAMERA_3D)
			{
				mPitch -= deltaPitch * GetDegreePixcelRatioHeight();
				MathUtil.Clamp(ref mPitch, -89, 89);
			}
			Quaternion quaternion = Quaternion.Euler(mPitch, mYaw, 0);
			SetDir(quaternion * Vector3.forward);
		}

		public override bool Reset()
		{
			Init();
			return base.Reset();
		}

		public override void Tick(uint deltime)
		{
			base.Tick(deltime);
		}
	}
}
