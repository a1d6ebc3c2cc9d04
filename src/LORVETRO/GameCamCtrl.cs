/*
 * Third-person game camera that keeps a current and a destination yaw, pitch and distance, and
 * eases the current values toward the destinations on every Tick. Input handlers (OnCamRotate,
 * OnCamZooming, OnQuickRecover) write the destinations directly. SetCameraFollowDest recomputes
 * them from the target returned by CamCtrlSystem: toward a locked look position if a lock is
 * active, otherwise behind the target's movement or facing. RecoverParam saves pitch and distance
 * destinations so they can be restored later, and LockParam holds a timed look-at lock. Tick runs
 * its steps in a fixed order because the offset step reads both the direction and the view point
 * set by the steps before it.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
	//游戏摄像机控制
	public class GameCamCtrl : CameraCtrl
	{
		private const float _cameraOffsetSpeed = 6;
		private const float _defaultmCameraRotationSpeed = 0.001f;
		private const float _camMaxYawSpeed = 60;
		private const float _camMaxPitchSpeed = 90;
		private const float _camMinYawSpeed = 0;
		private const float _camMinPitchSpeed = 20;
		private const float _followCamSpeedMin = 5;
		private LockParam _lockParam = null;
		private const float _lookHeight = 1.8f;
		private const float _maxDistance = 12;
		private const float _maxMovePitchAngleHigh = 45f;
		private const float _maxMovePitchAngleLow = 15f;
		private const float _minDistance = 2.5f;
		private const float _minMovePitchAngle = 0f;
		private RecoverParam _RecoverParam = null;
		/// <summary>
		/// Sentinel meaning "no position". LockParam compares against it with != to tell whether a
		/// look position has been set.
		/// </summary>
		public static Vector3 INVALID_POS = new Vector3(9000000f, 9000000f, 9000000f);
		private const float _zoomDistanceRate = 0.5f;
		private float _defaultPitch = 5f;
		private float _defaultDistance = 4f;

		private bool mIsAutoSetCamForFight;

		private bool mIsLimitedByHostBuff;
		private bool mIsLockCamForFight;
		private bool mIsQuickRecover;
		private bool mIsRecover;
		/// <summary>
		/// Bit mask: value 1 lets UpdateCameraOrientation ease pitch, and value 2 lets it ease yaw.
		/// Manual rotation clears both bits, zooming clears bit 1, and UpdateAutoOrientFlag sets
		/// both while the target moves and clears bit 2 otherwise.
		/// </summary>
		private uint mAutoOrientMask = 1;

		private float mCameraRotationSpeed = _defaultmCameraRotationSpeed;
		private float mCamOffsetSpeed = _cameraOffsetSpeed;
		private float mDistanceCur = 4.0f;
		private float mDistanceDes = 4.0f;
		private float mPitch = 5.0f;
		private float mPitchDes = 5.0f;
		private float mQuickRecoverSpeed = 720;
		private float mSkillCtrlCamOffsetSpeed = 70;
		private float mYaw = 0f;
		private float mYawDes = 0f;
		private Vector3 mViewPos = Vector3.zero;

		public GameCamCtrl()
		{
			CtrlType = CTRL_TYPE.GAME;
			_RecoverParam = new RecoverParam();
			_lockParam = new LockParam();
		}

		public void resetToDefault()
		{
			mDistanceDes = _defaultDistance;
			mCameraRotationSpeed = _defaultmCameraRotationSpeed;
			mPitch = _defaultPitch;
			mPitchDes = _defaultPitch;
			mDistanceCur = _defaultDistance;
		}


		/// <summary>
		/// Snaps the camera with no easing. It resets the distance and pitch destinations to the
		/// defaults, asks SetCameraFollowDest for a fresh yaw destination, then copies every
		/// destination into the current value.
		/// </summary>
		public override void Cut()
		{
			mDistanceDes = _defaultDistance;
			mPitchDes = _defaultPitch;
			SetCameraFollowDest();
			mDistanceCur = mDistanceDes;
			mYaw = mYawDes;
			mPitch = mPitchDes;
		}

		/// <summary>
		/// Wraps an angle difference into [-180, 180] so easing always takes the short way round;
		/// for example, 350 becomes -10. Values under 0.01 in magnitude count as 0, which lets the
		/// easing loops settle exactly on the destination.
		/// </summary>
		private float ClipDegreeDiff(float fYawDiff)
		{
			while (fYawDiff > 180)
			{
				fYawDiff -= 360;
			}

			while (fYawDiff < -180)
			{
				fYawDiff += 360;
			}

			if (Mathf.Abs(fYawDiff) < 0.01)
			{
				return 0;
			}

			return fYawDiff;
		}

		/// <summary>
		/// Clamps pitch to [-70, 60], taking the upper bound from _camMaxYawSpeed. It writes the
		/// result through ref and also returns it.
		/// </summary>
		private float ClipPitchDegree(ref float pitch)
		{
			pitch = Mathf.Clamp(pitch, -70, _camMaxYawSpeed);
			return pitch;
		}

		private float GetCamOffsetSpeed()
		{
			return mCamOffsetSpeed;
		}

		/// <summary>
		/// Returns the pitch speed, which UpdateCameraOrientation multiplies by its step. Quick
		/// recovery uses 720. A face lock uses 90 × |dest − current| / 180 × 0.5. Otherwise the
		/// speed is 20 + 70 × |diff| / 180, so a 90° gap gives 55.
		/// </summary>
		private float GetCamPitchSpeed(float fPitchDiff)
		{
			if (mIsQuickRecover)
			{
				return mQuickRecoverSpeed;
			}
			if (IsLockFaceToPos())
			{
				return (_camMaxPitchSpeed * Mathf.Abs(mPitchDes - mPitch) / 180 * 0.5f);
			}
			else
			{
				fPitchDiff = this.ClipDegreeDiff(fPitchDiff);
				float rate = Mathf.Abs(fPitchDiff) / 180;
				return _camMinPitchSpeed + mSkillCtrlCamOffsetSpeed * rate;
			}
		}

		/// <summary>
		/// Returns the yaw speed. Quick recovery gives 720 and a fight lock gives 360. A face lock
		/// scales 60 by the wrapped gap over 180. Otherwise rate = 1 − ||diff| − 90| / 90, so the
		/// speed is 60 at a 90° gap and falls to 0 at 0° and 180°; a 45° gap gives 30.
		/// </summary>
		private float GetCamYawSpeed(float fYawDiff)
		{
			if (mIsQuickRecover)
			{
				return mQuickRecoverSpeed;
			}
			if (mIsLockCamForFight)
			{
				return LockCamSpeed;
			}
			if (IsLockFaceToPos())
			{
				return (_camMaxYawSpeed * Mathf.Abs(this.ClipDegreeDiff(mYawDes) - this.ClipDegreeDiff(mYaw)) / 180);
			}
			else
			{
				fYawDiff = this.ClipDegreeDiff(fYawDiff);
				float rate = 1 - (Mathf.Abs(Mathf.Abs(fYawDiff) - _camMaxPitchSpeed) / _camMaxPitchSpeed);
				return _camMinYawSpeed + (_camMaxYawSpeed * rate);
			}
		}

		public float GetDestDistance()
		{
			return mDistanceDes;
		}

		public float GetDestPitch()
		{
			return mPitchDes;
		}

		public float GetDestYaw()
		{
			return mYawDes;
		}

		/// <summary>
		/// Clamps distance by ref (into [2.5, 12]), so callers that pass mDistanceCur have it
		/// clamped too. It then limits the current pitch to [0, max(15, 45 × rate)], where rate is
		/// the distance's position in that range. At distance 4 the upper bound is 15; at distance
		/// 12 it is 45.
		/// </summary>
		private float GetMovePitchDest(ref float distance)
		{
			distance = Mathf.Clamp(distance, _minDistance, GetRealMaxDistance());
			float rate = (distance - _minDistance) / (GetRealMaxDistance() - _minDistance);
			return Mathf.Clamp(mPitch, _minMovePitchAngle, Mathf.Max(_maxMovePitchAngleLow, _maxMovePitchAngleHigh * rate));
		}

		/// <summary>
		/// With rate fixed at 1, this returns 2.5 + 9.5 = 12.
		/// </summary>
		public float GetRealMaxDistance()
		{
			float rate = 1.0f;
			return _minDistance + rate * (_maxDistance - _minDistance);
		}

		private float GetZoomDistanceRate()
		{
			return _zoomDistanceRate;
		}

		private bool IsLockFaceToPos()
		{
			return _lockParam != null && _lockParam.IsActive();
		}

		private void LockCamForFight()
		{
			mIsLockCamForFight = true;
		}

		public void LockFaceToPos(uint timeInMilliSec, Vector3 pos, STObject target = null)
		{
		}

		/// <summary>
		/// Mouse or touch drag input: param1 and param2 carry pixel deltas, and messages with a
		/// non-zero param3 are ignored. It cancels every automatic mode and clears mAutoOrientMask,
		/// then writes yaw and pitch straight into both the current and destination values so the
		/// easing has nothing left to do. While the host buff limit is set, pitch is left
		/// unchanged.
		/// </summary>
		public override void OnCamRotate(STMsg msg)
		{
			ICamTarget fpsCamTarget = SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget();
			if (IsLockFaceToPos() || fpsCamTarget == null)
			{
				return;
			}

			int bUp = (msg.param3 == 0) ? 0 : 1;
			if (bUp == 0)
			{
				mIsLockCamForFight = false;
				mIsQuickRecover = false;
				mIsAutoSetCamForFight = false;
				mIsRecover = false;
				mAutoOrientMask = 0;
				float deltaYaw = msg.param1;
				float deltaPitch = msg.param2;
				mYaw += deltaYaw * GetDegreePixcelRatioWidth();
				mYaw = ClipYawDegree(mYaw);
				mYawDes = mYaw;
				if (!mIsLimitedByHostBuff)
				{
					mPitch -= deltaPitch * GetDegreePixcelRatioHeight();
					mPitch = ClipPitchDegree(ref mPitch);
					mPitchDes = mPitch;
				}
			}
			return;
		}

		/// <summary>
		/// Adds the Fix16 wheel value × 0.5 to the distance, clamps it to [2.5, 12], and makes it
		/// the destination. Clearing bit 1 of the mask stops the pitch easing until
		/// UpdateAutoOrientFlag sets it again.
		/// </summary>
		public void OnCamZooming(STMsg msg)
		{
			if (!mIsLimitedByHostBuff)
			{
				mIsQuickRecover = false;
				mIsRecover = false;
				mAutoOrientMask &= 4294967294;
				mDistanceCur += MathUtil.Fix16ToFloat(msg.param1) * GetZoomDistanceRate();
				mDistanceCur = Mathf.Clamp(mDistanceCur, _minDistance, GetRealMaxDistance());
				mDistanceDes = mDistanceCur;
			}
		}

		/// <summary>
		/// Sets the destination distance to half the maximum (6) when recoverDis is true, and
		/// resets pitch to the default and yaw through SetCameraFollowDest. With directRecover the
		/// current values jump to the destinations. Otherwise mIsQuickRecover turns on the 720
		/// speeds and stops UpdateCameraCtrlInfo from recomputing destinations until yaw and pitch
		/// both arrive.
		/// </summary>
		public void OnQuickRecover(bool directRecover, bool recoverDis = true)
		{
			if (IsLockFaceToPos())
			{
				return;
			}
			if (recoverDis)
			{
				mDistanceDes = GetRealMaxDistance() * 0.5f;
			}
			mPitchDes = _defaultPitch;
			SetCameraFollowDest();
			if (directRecover)
			{
				if (recoverDis)
				{
					mDistanceCur = mDistanceDes;
				}
				mYaw = mYawDes;
				mPitch = mPitchDes;
				return;
			}
			mIsQuickRecover = true;
			mIsRecover = false;
		}

		/// <summary>
		/// One-shot restore: it applies the saved destinations only if they are valid, then
		/// invalidates them. mIsRecover stops SetCameraFollowDest from overriding pitch until
		/// UpdateCameraOrientation sees the pitch arrive.
		/// </summary>
		private void Recover()
		{
			if (_RecoverParam != null && _RecoverParam.isValid)
			{
				mPitchDes = _RecoverParam.mPitchDes;
				mDistanceDes = _RecoverParam.mDistanceDes;
				_RecoverParam.isValid = false;
				mIsRecover = true;
			}
		}

		public override bool Reset()
		{
			base.Reset();
			ResetLockFack();
			return true;
		}

		private void ResetLockFack()
		{
			if (_lockParam != null)
			{
				_lockParam.Reset();
			}
		}

		private void RotateCamForFight()
		{
		}

		/// <summary>
		/// During a face lock or host-buff limit this saves a fixed pitch of 15 and distance of 7.
		/// Otherwise it saves the current destinations, so Recover can return to them later.
		/// </summary>
		private void SaveRecoverData()
		{
			if (IsLockFaceToPos() || mIsLimitedByHostBuff)
			{
				if (_RecoverParam != null)
				{
					_RecoverParam.isValid = true;
					_RecoverParam.mPitchDes = _maxMovePitchAngleLow;
					_RecoverParam.mDistanceDes = 7;
					return;
				}
			}
			else if (_RecoverParam != null)
			{
				_RecoverParam.mPitchDes = mPitchDes;
				_RecoverParam.mDistanceDes = mDistanceDes;
				_RecoverParam.isValid = true;
				return;
			}
		}

		public void Set2DMode(bool yesOrNo)
		{
		}

		/// <summary>
		/// Overwrites the defaults as well as the destinations, so later Cut, resetToDefault and
		/// quick recovery use these parameters.
		/// </summary>
		public override void setCamPara(CameraParameter cp)
		{
			_defaultDistance = mDistanceDes = cp._defaultDistance;
			_defaultPitch = mPitchDes = mPitch = cp._defaultPitch;
			mCameraRotationSpeed = cp._defaultCameraRotationSpeed;
			mCamOffsetSpeed = cp._defaultCamOffsetSpeed;
		}

		/// <summary>
		/// Does nothing without a target. During a face lock it aims at the look position; if there
		/// is none, it drops the lock and restores the saved view. Otherwise, unless a fight mode
		/// is on, it derives the pitch destination from distance and the yaw destination from the
		/// movement or facing direction.
		/// </summary>
		private void SetCameraFollowDest()
		{
			ICamTarget fpsCamTarget = SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget();
			if (fpsCamTarget != null)
			{
				if (IsLockFaceToPos())
				{
					Vector3 lookPos = INVALID_POS;
					if (_lockParam.GetLookPos(ref lookPos))
					{
						Vector3 faceDir = lookPos - fpsCamTarget.GetPos();
						Vector3 faceDirP = faceDir;
						faceDirP.y = 0;
						// Vector3.Angle is unsigned (0–180), so the sign is added by hand.
						// Positive Euler pitch looks down, so a look position above the target
						// gives a negative pitch.
						mPitchDes = Vector3.Angle(faceDirP, faceDir);
						if (faceDir.y > 0)
						{
							mPitchDes = -mPitchDes;
						}
						// Yaw is the horizontal angle from world forward, negated when x < 0 to
						// make it a signed angle about the Y axis.
						mYawDes = Vector3.Angle(Vector3.forward, faceDirP);
						if (faceDirP.x < 0)
						{
							mYawDes = -mYawDes;
							return;
						}
					}
					else
					{
						_lockParam.Reset();
						Recover();
					}
					return;
				}
				if (!mIsAutoSetCamForFight && !mIsLockCamForFight)
				{
					if (!mIsLimitedByHostBuff && !mIsRecover)
					{
						mPitchDes = GetMovePitchDest(ref mDistanceCur);
					}
					Vector3 fDir = fpsCamTarget.GetDir();
					if (fpsCamTarget.IsMoving() && !SingletonNewFirst<CamCtrlSystem>.Get().IsDragging)
					{


						// While the target keeps its face locked and moves, the yaw destination is
						// left as it was. Otherwise the frame's displacement gives the direction,
						// falling back to the facing direction when the target has not moved.
						if (fpsCamTarget.LockingFace)
						{
							return;
						}
						fDir = fpsCamTarget.GetPos() - fpsCamTarget.GetLastPos();
						if (fDir == Vector3.zero)
						{
							fDir = fpsCamTarget.GetDir();
						}
					}
					else
					{
						fDir = fpsCamTarget.GetDir();
					}
					mYawDes = Vector3.Angle(Vector3.forward, fDir);
					if (fDir.x < 0)
					{
						mYawDes = -mYawDes;
						return;
					}
				}
			}
		}

		public void SetGameCamParam(float desDis, float desYaw, float desPitch)
		{
			mDistanceDes = desDis;
			mYawDes = desYaw;
			mPitchDes = desPitch;
		}

		private void SetYawDesForLockCam()
		{
		}

		/// <summary>
		/// When the lock counter reports done, the lock pauses and the saved view is restored. The
		/// later steps depend on their order: first the destinations, then the orientation flags,
		/// then the easing, which sets Dir. The view point is placed next, and the offset step
		/// comes last because it uses both Dir and the view point.
		/// </summary>
		public override void Tick(uint deltime)
		{
			if (SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget() != null)
			{
				if (_lockParam != null && !_lockParam.cnt.pause && _lockParam.cnt.IncCounter(deltime))
				{
					_lockParam.cnt.pause = true;
					_lockParam.cnt.Reset(false);
					if (!mIsLimitedByHostBuff)
					{
						Recover();
					}
				}
				UpdateCameraCtrlInfo();
				UpdateAutoOrientFlag();
				UpdateCameraOrientation(deltime);
				UpdateCameraLookAtPos(deltime);
				UpdateCameraOffset(deltime);
			}
		}

		/// <summary>
		/// While the target moves and no drag is in progress, this sets both easing bits. Otherwise
		/// it clears only the yaw bit (value 2) and leaves the pitch bit as it was.
		/// </summary>
		private void UpdateAutoOrientFlag()
		{
			bool bAuto = false;

			ICamTarget fpsCamTarget = SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget();

			if (fpsCamTarget != null && fpsCamTarget.IsMoving() && !SingletonNewFirst<CamCtrlSystem>.Get().IsDragging)
			{
				bAuto = true;
			}
			if (bAuto)
			{
				mAutoOrientMask |= 3;
				return;
			}
			else
			{
				mAutoOrientMask &= 4294967293;
				return;
			}
		}

		/// <summary>
		/// On a change in the host buff limit, entering the limit saves the view and leaving it
		/// restores the view. While limited, both recovery modes are cancelled. The fight lock is
		/// cleared on every call.
		/// </summary>
		private void UpdateCameraCtrlInfo()
		{
			if (SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget() != null)
			{
				// 检查视线是否被buff限制
				bool bLimitedByHostBuff = false;
				if (bLimitedByHostBuff != mIsLimitedByHostBuff)
				{
					if (bLimitedByHostBuff)
					{
						SaveRecoverData();
					}
					else
					{
						Recover();
					}
				}
				mIsLimitedByHostBuff = bLimitedByHostBuff;
				if (mIsLimitedByHostBuff)
				{
					mIsQuickRecover = false;
					mIsRecover = false;
				}
				if (mIsLockCamForFight)
				{
					mIsLockCamForFight = false;
				}
				if (!mIsQuickRecover)
				{
					SetCameraFollowDest();
				}
			}
		}

		private void UpdateCameraLookAtPos(uint deltime)
		{
			// The view point follows the target at head height (_lookHeight, 1.8 above its
			// position). UpdateCameraOffset places the camera behind this point.
			ICamTarget fpsCamTarget = SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget();
			if (fpsCamTarget != null)
			{
				float step = deltime * _defaultmCameraRotationSpeed;

				float speed = Mathf.Max(_followCamSpeedMin, 1.5f);
				float fltMaxCheckOffset = 5f;   //允许视点变动距离
				Vector3 pos = fpsCamTarget.GetPos();
				pos.y += _lookHeight;
				Vector3 diff = pos - mViewPos;

				float curOffset = diff.magnitude;
				float curOffsetMove = step * speed;

				if (curOffset > fltMaxCheckOffset || curOffset < curOffsetMove)
				{
					mViewPos = pos;
				}
				else
				{
					mViewPos += (diff * (curOffsetMove));
				}
				mViewPos = pos;
			}
		}

		/// <summary>
		/// Moves the distance toward the destination by mCamOffsetSpeed × deltime × 0.001 per tick,
		/// stopping exactly at the destination; with the default speed of 6 and deltime 16, each
		/// tick moves 0.096.
		/// </summary>
		private void UpdateCameraOffset(uint deltime)
		{
			float step = deltime * _defaultmCameraRotationSpeed;

			float curOffsetMove = GetCamOffsetSpeed() * step;

			if (SingletonNewFirst<CamCtrlSystem>.Get().GetCamTarget() != null)
			{
				float mMaxDistance = GetRealMaxDistance();
				if (!mIsLimitedByHostBuff)
				{
					mDistanceDes = Mathf.Clamp(mDistanceDes, _minDistance, mMaxDistance);
				}
			}

			Vector3 pos = (Vector3)Pos;
			if (Mathf.Abs(mYaw - mYawDes) <= 0.1f)              //如果当前方向和目标方向相同，则立即设置距离
			{
				mDistanceCur = mDistanceDes;
			}
			else
			{
				if (mDistanceDes > mDistanceCur)
				{
					if (mDistanceCur + curOffsetMove >= mDistanceDes)
					{
						mDistanceCur = mDistanceDes;
					}
					else
					{
						mDistanceCur += curOffsetMove;
					}
				}
				else if (mDistanceCur - curOffsetMove <= mDistanceDes)
				{
					mDistanceCur = mDistanceDes;
				}
				else
				{
					mDistanceCur -= curOffsetMove;
				}
			}
			// Places the camera behind the view point along Dir. CheckCameraClipPlane returns -1
			// when nothing blocks the view; any other value replaces the current distance, and the
			// distance then eases back out toward the destination.
			pos = mViewPos - (mDistanceCur * Dir);
			float fCamClipPlaneDis = SingletonNewFirst<CamCtrlSystem>.Get().CheckCameraClipPlane(mViewPos, pos);
			if (fCamClipPlaneDis != -1)
			{
				mDistanceCur = fCamClipPlaneDis;
				pos = mViewPos - (mDistanceCur * Dir);
			}
			SetPos(pos);
		}

		public void setCameraRotationSpeed(float speed)
		{
			mCameraRotationSpeed = speed;
		}

		public void resetCameraRotationSpeed()
		{
			mCameraRotationSpeed = _defaultmCameraRotationSpeed;
		}

		/// <summary>
		/// Each enabled axis moves toward its destination by speed × deltime ×
		/// mCameraRotationSpeed, wrapped the short way; a gap smaller than one step snaps exactly
		/// to the destination. The exact equality checks below depend on that snap.
		/// </summary>
		private void UpdateCameraOrientation(uint deltime)
		{
			float step = deltime * mCameraRotationSpeed;

			if ((mAutoOrientMask & 1) != 0)
			{
				float diff = this.ClipDegreeDiff(mPitchDes - mPitch);
				float step1 = GetCamPitchSpeed(diff) * step;
				if (diff > step1)
				{
					mPitch += step1;
				}
				else if (diff < -step1)
				{
					mPitch -= step1;
				}
				else
				{
					mPitch = mPitchDes;
				}
			}
			if ((mAutoOrientMask & 2) != 0)
			{
				if (mIsLockCamForFight)
				{
					SetYawDesForLockCam();
				}
				float diff1 = this.ClipDegreeDiff(mYawDes - mYaw);
				float step2 = GetCamYawSpeed(diff1) * step;
				if (diff1 > step2)
				{
					mYaw += step2;
				}
				else if (diff1 < -step2)
				{
					mYaw -= step2;
				}
				else
				{
					mYaw = mYawDes;
				}
			}
			// Recovery ends when pitch arrives; quick recovery ends only when pitch and yaw both
			// arrive.
			if (mPitch == mPitchDes)
			{
				if (mIsRecover)
				{
					mIsRecover = false;
				}
				if (mYaw == mYawDes && mIsQuickRecover)
				{
					mIsQuickRecover = false;
				}
			}
			Quaternion quaternion = Quaternion.Euler(mPitch, mYaw, 0);
			SetDir(quaternion * Vector3.forward);
		}

		public float CurOffset
		{
			get { return mDistanceCur; }
		}

		public float CurPitchDeg
		{
			get { return mPitch; }
		}


		private float LockCamDrgee
		{
			get { return _maxMovePitchAngleLow; }
			set { }
		}

		private float LockCamSpeed
		{
			get { return 360f; }
			set { }
		}

		private float LockLimitCircular
		{
			get { return 3f; }
			set { }
		}

		private float LockTransMax
		{
			get { return 1.0f; }
			set { }
		}

		/// <summary>
		/// A timed look-at lock. It is active only while a target or position is set and its
		/// counter is neither paused nor full. Reset pauses the counter, and IsActive treats a
		/// paused counter as inactive.
		/// </summary>
		public class LockParam
		{
			public Counter cnt = new Counter();
			public STObject target;
			public Vector3 pos = INVALID_POS;

			public LockParam()
			{
				Reset();
			}
			/// <summary>
			/// Returns a point only for a lock on a position with no target object set;
			/// SetCameraFollowDest treats a false return as the end of the lock.
			/// </summary>
			public bool GetLookPos(ref Vector3 lookPos)
			{
				if (IsActive() && target == null && pos != INVALID_POS)
				{
					lookPos = pos;
					return true;
				}
				return false;
			}

			public bool IsActive()
			{
				return (target != null || pos != INVALID_POS) && !cnt.pause && !cnt.IsFull();
			}

			public void Reset()
			{
				target = null;
				pos = INVALID_POS;
				cnt.pause = true;
				cnt.Reset(false);
			}
		}

		/// <summary>
		/// Saved pitch and distance destinations; isValid makes Recover apply them at most once per
		/// save.
		/// </summary>
		public class RecoverParam
		{
			public bool isValid;
			public float mDistanceDes;
			public float mPitchDes;
		}

	}
}
