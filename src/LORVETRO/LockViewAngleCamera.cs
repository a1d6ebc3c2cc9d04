/*
 * Camera fixed in the target's frame of reference. mPos is an offset and mDir holds Euler angles,
 * both rotated by the target's facing, and the position is pushed ahead by velocity × deltime /
 * 1000. setCameraPos stores the offset and angles, then Cut snaps to the result. Tick smooths
 * toward it: the position always jumps when more than cacheDis away and follows more slowly the
 * closer it is, while the direction moves a fixed fraction each tick.
 */
using UnityEngine;
using Stars;
namespace LORVETRO
{
	/// <summary>
	/// 视角锁定摄像机
	/// </summary>
	public class LockViewAngleCamera : CameraCtrl
	{
		//缓存距离
		public static float cacheDis = 3.6f;
		//缓存角度
		public static float cacheAngle = 90f;

		private Vector3 mPos;
		private Vector3 mDir;

		private Vector3 mLastPos;
		private Vector3 mLastDir;
		private float distance;

		public LockViewAngleCamera()
		{
			CtrlType = CTRL_TYPE.LOCK;
		}

		public void setCameraPos(Vector3 pos,Vector3 dir)
		{
			mPos = pos;
			mDir = dir;
			distance = pos.sqrMagnitude;
			Cut();
		}

		public override void Tick(uint deltime)
		{
			base.Tick(deltime);
			ICamTarget camTarget = SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget();
			if (camTarget != null)
			{
				Vector3 targetDir = camTarget.GetDir();
				var targetRot = Quaternion.LookRotation(camTarget.GetDir());
				Vector3 targetPos = camTarget.GetPos()  + targetRot * mPos + camTarget.GetVelocity() * (deltime / 1000f);
				Vector3 lookAt = targetRot * Quaternion.Euler(mDir) * Vector3.forward;

				// Within cacheDis (3.6) the lerp factor is distance / 3.6, so a point 1.8 away
				// moves halfway in this tick. Beyond that distance the factor stays 1 and the
				// camera jumps.
				float lerpFactor = 1;
				float currentDis = (mLastPos - targetPos).magnitude;
				if (currentDis <= cacheDis)
				{
					lerpFactor = currentDis / cacheDis;
				}
				mLastPos = Vector3.Lerp(mLastPos, targetPos, lerpFactor);
				SetPos(mLastPos);
				float currentAngle = Vector3.Angle(mLastDir, lookAt);
				// Moves the look direction 2.5% of the remaining way each tick.
				mLastDir = Vector3.Lerp(mLastDir, lookAt, 0.025f);

				SetDir(mLastDir);
			}
		}

		/// <summary>
		/// Unlike Tick, this predicts with Time.deltaTime and sets position and direction directly,
		/// so there is no easing after it.
		/// </summary>
		public override void Cut()
		{
			base.Cut();

			ICamTarget camTarget = SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget();
			if (camTarget != null)
			{
				Vector3 targetDir = camTarget.GetDir();
				var targetRot = Quaternion.LookRotation(camTarget.GetDir());
				mLastPos =camTarget.GetPos() + targetRot * mPos + camTarget.GetVelocity() * Time.deltaTime;
				mLastDir = targetRot * Quaternion.Euler(mDir) * Vector3.forward;
				SetPos(mLastPos);
				SetDir(mLastDir);
			}
		}
	}
}
