/*
 * Base scene object that lazily owns a Unity Transform and keeps per-object state: a unique GUID,
 * server position and direction, the selection and face-lock targets, scale, and visibility.
 * Direction, scale and position can be set at once with a zero time, or recorded as a start and
 * end value with a Counter period for timed changes. Visibility changes restart a hide counter,
 * and many virtual no-op hooks are left for subclasses to fill in.
 */
using UnityEngine;

namespace Stars
{
    public class STObject
    {
        public enum SpinningDir
        {
            SPINNING_LEFT,
            SPINNING_RIGHT
        }

        public enum OBJECT_CLASS
        {
            OCID_OBJECT=0,
            OCID_PLAYER,
            OCID_LOCALPLAYER,
            OCID_NETPLAYER,
            OCID_LOGINPLAYER,
            OCID_SERVNPC,
            OCID_MONSTERNPC,
            OCID_PETNPC,
            OCID_MATTER,
            OCID_SUBOBJ,
            OCID_COUNT
        };

        /// <summary>
        /// Field initializers run before the constructor body, so each instance takes the next
        /// value of the shared static counter: the first object gets 1, the second 2, and so on.
        /// </summary>
        protected long mGUID = ++msGUID;

        protected STObject()
		{
			DistToHost = 9000000f;
			DistToHostH = 9000000f;
			mGroundNormal = Vector3.up;
			mHideCounter.period = 8000u;
			// mVisible is already true from its initializer, so a new object starts with the hide
			// counter paused.
			mHideCounter.pause = mVisible;

			mCntPateText = new Counter();
			mCntPateText.period = 2000;
		}

        public bool BornInSight{ get; set; }
        public uint BornStamp{ get; set; }
        public OBJECT_CLASS ClassID {get; set;}
        public float DistToCameraH{ get; protected set; }
        public float DistToHost{ get; protected set; }
        public float DistToHostH{ get; protected set; }
        public Vector3 GroundNormal{ get; set; }
        public bool InfoChange{ get; set; }
        public float LoadTime{ get; set; }
        public bool LockingFace {
            get{
                // True while the face-lock counter has not reached full, which LockFaceTo arranges
                // by resetting it with a period.
                return !mCntLockFace.IsFull();
            }
        }
        public Transform ObjTransform {
            get{
                // Created on first access, so any getter such as GetPos or GetDir allocates a
                // fresh GameObject at the origin with identity rotation if none was assigned.
                if (mTransform == null)
                {
                    GameObject objectgo = new GameObject();
                    mTransform = objectgo.transform;
                    mTransform.position = Vector3.zero;
                    mTransform.rotation = Quaternion.identity;
                }
                return mTransform;
            }
            set{
                if(mTransform != null)
                {
                    // Assigning replaces ownership: the previously held transform's whole
                    // GameObject is destroyed immediately before the new one is stored.
                    GameObject.DestroyImmediate(mTransform.gameObject);
                }
                mTransform = value;
            }
        }
        public float TouchRadius{ get; set; }
        public bool UseGroundNormal{ get; set; }
        public bool Visible
		{
			get
			{
				return mVisible;
			}
			set
			{
				// Only a real change restarts the hide counter, so setting the same value twice
				// keeps its progress.
				if (value != mVisible)
				{
					mVisible = value;
					UpdateHideCounter();
				}
			}
		}

        private Counter mCntPateText;
        private Vector3 mGroundNormal;
        private long mIDLockFaceTo;
        private long mIDSelTarget;
        private float mObjScaleEnd;
        private float mObjScaleStart;
        private Quaternion mQuatEnd;
        private Quaternion mQuatStart;
        protected uint mResReadyFlag;
        private bool mRotate;
        private Vector3 mServerDir;
        private Vector3 mServerPos;
        private Transform mTransform;
        private Vector3 mTranslateEnd;
        private Vector3 mTranslateStart;
        private static long msGUID = 0;
        private Counter mCntLockFace = new Counter();
		private Counter mCntObjScale = new Counter();
		private Counter mCntRotate = new Counter();
		private Counter mCntTranslate = new Counter();
		protected Counter mHideCounter = new Counter();
		private float mObjScale = 1f;
		private bool mVisible = true;

		protected void CalculateDist()
		{
		}
		
		public virtual bool CanSelect()
		{
			return true;
		}
		
		public virtual void ChangeShape(uint tid)
		{
		}

		public void ClearResReadyFlag()
		{
			mResReadyFlag = 0u;
		}

		protected virtual void CreateTextMan(Transform nametrans)
		{
		}

		public Vector3 GetDir()
		{
			return ObjTransform.forward;
		}

		/// <summary>
		/// Wraps an angle into 0 to 360 by whole turns, e.g. -30 becomes 330 and 725 becomes 5;
		/// exactly 360 is left as 360.
		/// </summary>
		private float GetFixedAngle(float angle)
		{
			for (; angle < 0f; angle += 360f)
			{
			}
			for (; angle > 360f; angle -= 360f)
			{
			}
			return angle;
		}

		public virtual void GetHDirToSelTarget(ref Vector3 dir)
		{
		}

		public float GetObjScale()
		{
			return mObjScale;
		}

		public Vector3 GetPos()
		{
			return ObjTransform.position;
		}

		public Vector3 GetRight()
		{
			return ObjTransform.right;
		}

		public virtual long GetSelTarget()
		{
			return mIDSelTarget;
		}

		public virtual Vector3 GetServerDir()
		{
			return mServerDir;
		}

		public virtual Vector3 GetServerPos()
		{
			return mServerPos;
		}

		public Vector3 GetUp()
		{
			return ObjTransform.up;
		}

		public bool IsElsePlayer()
		{
			return ClassID == OBJECT_CLASS.OCID_NETPLAYER;
		}

		public virtual bool IsHide()
		{
			return false;
		}

		public virtual bool IsInViewFrustum()
		{
			return true;
		}

		public bool IsResReady()
		{
			return false;
		}

		/// <summary>
		/// Reports the turn recorded by SetDestDir as the shorter way round. Returns false with the
		/// outputs untouched when no turn is pending, or with only angleDiff written when the yaw
		/// change is 5 degrees or less.
		/// </summary>
		public bool IsSpinning(ref SpinningDir spinningDir, ref float angleDiff)
		{
			if (!mRotate)
			{
				return false;
			}
			float startAngle = GetFixedAngle(mQuatStart.eulerAngles.y);
			float endAngle = GetFixedAngle(mQuatEnd.eulerAngles.y);
			angleDiff = Mathf.Abs(endAngle - startAngle);
			if (angleDiff <= 5f)
			{
				return false;
			}
			// Example: start 350, end 10 gives a difference of 340; end is smaller, so LEFT is
			// chosen, then flipped to RIGHT because 340 exceeds 180, and angleDiff becomes 20.
			if (endAngle > startAngle)
			{
				spinningDir = SpinningDir.SPINNING_RIGHT;
				if (angleDiff > 180f)
				{
					spinningDir = SpinningDir.SPINNING_LEFT;
				}
			}
			else
			{
				spinningDir = SpinningDir.SPINNING_LEFT;
				if (angleDiff > 180f)
				{
					spinningDir = SpinningDir.SPINNING_RIGHT;
				}
			}
			if (angleDiff > 180f)
			{
				angleDiff = 360f - angleDiff;
			}
			return true;
		}

		public virtual void LockFaceTo(long idTarget, uint time = 6000u)
		{
			// A non-positive target id or zero time cancels the lock and resets the counter with
			// true; otherwise the counter period becomes the lock duration.
			if (idTarget <= 0L || time == 0u)
			{
				mIDLockFaceTo = 0L;
				this.mCntLockFace.Reset(true);
			}
			else
			{
				this.mCntLockFace.period = time;
				this.mCntLockFace.Reset(false);
				mIDLockFaceTo = idTarget;
			}
		}

		protected virtual void OnHideCounterFull()
		{
		}

		protected virtual void OnObjScaleChanged()
		{
		}

		public virtual void OnSelected()
		{
		}

		public virtual void OnUnSelected()
		{
		}

        public void PopInfo(string str)
		{
		}

		public virtual void Release()
        {
        }

        public virtual void SetDestDir(Vector3 dir, uint time)
		{
			SetDestDir(dir, Vector3.up, time);
		}

		public virtual void SetDestDir(Vector3 dir, Vector3 up, uint time)
		{
			if (dir != Vector3.zero)
			{
				// Zero time turns at once and clears any pending turn, so IsSpinning then returns
				// false. A zero direction is ignored entirely.
				if (time == 0u)
				{
					SetDir(dir, up);
					this.mRotate = false;
				}
				else
				{
					this.mCntRotate.period = time;
					this.mCntRotate.Reset(false);
					this.mQuatStart = ObjTransform.rotation;
					this.mQuatEnd.SetLookRotation(dir, up);
					// Only the start and target rotations are stored here; mRotate tells
					// IsSpinning that a timed turn exists.
					this.mRotate = true;
				}
			}
		}

		public virtual void SetDestObjScale(float scale, uint time)
		{
			if (time == 0u)
			{
				SetObjScale(scale);
			}
			else
			{
				this.mCntObjScale.period = time;
				this.mCntObjScale.Reset(false);
				// The current scale is captured as the start, so a second call mid-change begins
				// from the last scale actually set.
				this.mObjScaleStart = mObjScale;
				this.mObjScaleEnd = scale;
			}
		}

		public virtual void SetDestPos(Vector3 pos, uint time)
		{
			if (time == 0u)
			{
				SetPos(pos);
			}
			else
			{
				this.mCntTranslate.period = time;
				this.mCntTranslate.Reset(false);
				this.mTranslateStart = ObjTransform.position;
				this.mTranslateEnd = pos;
			}
		}

		public virtual void SetDir(Vector3 dir)
		{
			SetDir(dir, Vector3.up);
		}

		public virtual void SetDir(Vector3 dir, Vector3 up)
		{
			if (dir != Vector3.zero)
			{
				if (UseGroundNormal)
				{
					// v is the horizontal axis at right angles to dir. Removing v's component from
					// the ground normal and crossing back tilts dir onto the slope while keeping
					// its heading. For dir (0,0,1) on flat ground, v is (1,0,0), up stays (0,1,0)
					// and dir stays (0,0,1).
					Vector3 v = Vector3.Cross(Vector3.up, dir);
					up = mGroundNormal - Vector3.Dot(mGroundNormal, v) * v;
					up.Normalize();
					dir = Vector3.Cross(v, up);
					dir.Normalize();
					// A vertical dir makes v zero, so the rebuilt dir is zero and the rotation is
					// left unchanged.
					if (dir.Equals(Vector3.zero))
					{
						return;
					}
				}
				ObjTransform.rotation = Quaternion.LookRotation(dir, up);
			}
		}

		public virtual void SetDir(Quaternion rotation)
		{
			ObjTransform.rotation = rotation;
		}

        public virtual void SetGrayEffect(bool flag)
        {
        }

        public virtual void SetObjScale(float scale)
		{
			if (this.mObjScale != scale)
			{
				this.mObjScale = scale;
				OnObjScaleChanged();
			}
		}

		public void SetParent(Transform parent)
		{
			// A null parent is ignored, so this cannot detach the transform.
			if (null != parent)
			{
				ObjTransform.parent = parent;
			}
		}

		public virtual void SetPos(Vector3 pos)
		{
			ObjTransform.position = pos;
		}

		public virtual void SetPosandDir(Transform transform)
		{
			ObjTransform.SetPositionAndRotation(transform.position, transform.rotation);
		}
		
		public virtual void SetSelTarget(long id)
		{
			mIDSelTarget = id;
		}

		public virtual void SetServerDir(Vector3 dir)
		{
			mServerDir = dir;
		}

		public virtual void SetServerPos(Vector3 pos)
		{
			mServerPos = pos;
		}

		public virtual void SetTransparent(float trans)
		{
		}

		public virtual void StopActionExceptDeath()
		{
		}

        public virtual void StopAllLayerAction()
        {
        }
        
        public virtual void StopLayerAction(ACTIONLAYER layer)
        {
        }
        
        public virtual void Tick(uint deltime)
		{
		}

		public virtual void LateUpdate(uint deltime)
		{
		}

		public virtual void setLayer(int layer)
		{
			setLayer(layer, ObjTransform);
		}

		public virtual void setLayer(int layer, Transform transform)
		{
			transform.gameObject.layer = layer;
			// Recurses through every descendant, so the whole hierarchy ends up on the same layer.
			for (int i = 0; i < transform.childCount; i++)
			{
				setLayer(layer, transform.GetChild(i));
			}
		}

		private void UpdateHideCounter()
		{
			if (mHideCounter != null)
			{
				// The count restarts from zero on every visibility change. Hidden objects run the
				// counter and visible ones pause it.
				mHideCounter.counter = 0u;
				if (mVisible)
				{
					mHideCounter.pause = true;
				}
				else
				{
					mHideCounter.pause = false;
				}
			}
		}

		protected virtual void UpdatePateName()
		{
		}

		internal long GUID
        {
            get {
                return mGUID;       
            }
        }
    }
}
