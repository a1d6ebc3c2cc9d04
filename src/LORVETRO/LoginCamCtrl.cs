/*
 * Login-screen camera that runs a small state machine over one WatchParam. StartWatch ends any
 * current watch, then asks the base class to move to the watch's position and direction over the
 * 500 period of mCntTrans, and enters CHANGE_POS. When the counter completes, Tick starts the
 * watch's animation and enters PLAY_ANIM. In that state the animation drives position and
 * direction each tick until it stops, which returns the camera to FIXED.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	//登录摄像机控制
	public class LoginCamCtrl : CameraCtrl
	{
		private Counter mCntTrans;

		private WatchParam mCurWatch;

		private bool mPrintFirstFrameInfo;

		private WATCH_STATE mWatchState;

		public LoginCamCtrl()
		{
			CtrlType = CTRL_TYPE.LOGIN;
			mCntTrans = new Counter();
			mCntTrans.period = 500;
			mCntTrans.Reset(false);
		}

		/// <summary>
		/// Stops the animation and sets FIXED, which makes Tick idle. mCurWatch is kept, so a later
		/// StartWatch replaces it.
		/// </summary>
		public void EndCurWatch()
		{
			if (mCurWatch != null)
			{
				mWatchState = WATCH_STATE.FIXED;
				if (mCurWatch.CamAnim != null)
				{
					mCurWatch.CamAnim.StopAnim();
				}
			}
		}

		/// <summary>
		/// Moves to the given pose over a period of 100 and stays FIXED, so no watch animation
		/// takes over.
		/// </summary>
		public void FixPosDir(Vector3 pos, Vector3 dir)
		{
			EndCurWatch();
			SetDestPos(pos, 100u);
			SetDestDir(dir, 100u);
			mWatchState = WATCH_STATE.FIXED;
		}

		public override bool Reset()
		{
			return base.Reset();
		}

		public void StartWatch(WatchParam param)
		{
			EndCurWatch();
			if (param != null)
			{
				mCurWatch = param;
				// The counter restarts before the timed moves are set, so CHANGE_POS ends after
				// the same period the base class uses for its move.
				mCntTrans.Reset(false);
				SetDestPos(mCurWatch.CamPos, mCntTrans.period);
				SetDestDir(mCurWatch.CamDir, mCntTrans.period);
				mWatchState = WATCH_STATE.CHANGE_POS;
			}
		}

		public override void Tick(uint deltime)
		{
			base.Tick(deltime);
			if (mCurWatch != null)
			{
				if (mWatchState == WATCH_STATE.CHANGE_POS)
				{
					if (mCntTrans.IncCounter(deltime))
					{
						mWatchState = WATCH_STATE.PLAY_ANIM;
						if (mCurWatch.CamAnim != null)
						{
							mCurWatch.CamAnim.PlayAnim(true);
						}
					}
				}
				else if (mWatchState == WATCH_STATE.PLAY_ANIM)
				{
					if (mCurWatch.CamAnim == null || !mCurWatch.CamAnim.IsAnimPlaying())
					{
						mWatchState = WATCH_STATE.FIXED;
						return;
					}
					// Starts from the current pose, so any component that GetCamPosDir leaves
					// unchanged keeps its value.
					Vector3 pos = (Vector3)Pos;
					Vector3 dir = (Vector3)Dir;
					mCurWatch.CamAnim.GetCamPosDir(ref pos, ref dir);
					SetPos(pos);
					SetDir(dir);
					if (mPrintFirstFrameInfo)
					{
						Quaternion.FromToRotation(Vector3.forward, dir);
						mPrintFirstFrameInfo = false;
					}
				}
			}
		}

		public class WatchParam
		{
			public CamAnimPlay CamAnim;
			public Vector3 CamDir;
			public Vector3 CamPos;
		}

		public enum WATCH_STATE
		{
			FIXED,
			CHANGE_POS,
			PLAY_ANIM
		}
	}
}
