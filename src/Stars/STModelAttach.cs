/*
 * Attaches a child to a bone of the owning model's skeleton and keeps it there; the child is
 * either a loaded Entity or the component's own GameObject. BindToSkeleton finds the parent bone,
 * falling back to the skeleton root, and the child's hang point, then calls DoAttach, which
 * reparents the child through a shared static helper object. AttachToSkeleton wraps that work: it
 * unbinds first and broadcasts a loaded notice afterwards. The hanger and hang-point names from
 * the last successful bind are recorded so that later requests can be recognised as repeats.
 * LateUpdate reapplies the attach every frame for a loaded child entity, and Load and Save add one
 * float after the base data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
	[STModelTypeNameAttribute(STMODEL_TYPE.ATTACH)]
	[STDisplayName("模型挂件")]
	public class STModelAttach : STModelComponent
	{
		/// <summary>
		/// When set, the child entity takes precedence over CompObject for binding, position and
		/// direction.
		/// </summary>
		internal Entity ChildEntity
		{
			get
			{
				return this.mChildEntity;
			}
			set
			{
				this.mChildEntity = value;
			}
		}

		internal Vector3 CurDir { get; set; }

		/// <summary>
		/// Last position applied through SetAttachPos. BindToSkeleton restores it unless it is zero
		/// or the follow type is ATTACHED.
		/// </summary>
		internal Vector3 CurPos { get; set; }

		private float FloatMoveAcceleration { get; set; }

		internal ATTACH_FOLLOW_TYPE FollowType { get; set; }

		[STDisplayName("挂件名称")]
		public string HangerName
		{
			get
			{
				return this.mHangerName;
			}
			set
			{
				this.mHangerName = value;
			}
		}

		public string ParentHangPoint
		{
			get
			{
				return this.mParentHangPoint;
			}
			set
			{
				this.mParentHangPoint = value;
			}
		}

		[STDisplayName("CC挂点名称")]
		public string ChildHangPoint
		{
			get
			{
				return this.mChildHangPoint;
			}
			set
			{
				this.mChildHangPoint = value;
			}
		}

		public STModelAttach() : base(STMODEL_TYPE.ATTACH)
		{
			this.mMultiple = true;
		}

		/// <summary>
		/// Reparents attachObj under attached so that its attach point lands on attached. When
		/// attachObj is itself the attach point, it simply takes attached's pose. Otherwise the
		/// helper takes attach's pose and the helper child records attachObj's world pose relative
		/// to it. Moving the helper onto attached carries that offset across, and attachObj then
		/// copies the helper child's pose.
		/// </summary>
		public static bool AttachNodeInOffset(GameObject attachObj, Transform attach, Transform attached, bool setScale = false)
		{
			bool result;
			if (null == attachObj || null == attach || null == attached)
			{
				result = false;
			}
			else
			{
				if (attachObj.transform == attach)
				{
					if (attachObj.transform.parent != attached.transform)
					{
						attachObj.transform.parent = attached.transform;
					}
					attachObj.transform.rotation = attached.transform.rotation;
					attachObj.transform.position = attached.transform.position;
				}
				else
				{
					Vector3 localScale = attachObj.transform.localScale;
					bool wasChildOfAttached = attachObj.transform.parent == attached.transform;
					if (null == STModelAttach.msAttachHelper)
					{
						STModelAttach.msAttachHelper = new GameObject("AttachHelper");
					}
					if (null == STModelAttach.msAttachHelperChild)
					{
						STModelAttach.msAttachHelperChild = new GameObject("AttachHelperChild");
						STModelAttach.msAttachHelperChild.transform.parent = STModelAttach.msAttachHelper.transform;
					}
					// Unit scale on the helper keeps the recorded offset in world units.
					STModelAttach.msAttachHelper.transform.localScale = Vector3.one;
					STModelAttach.msAttachHelper.transform.rotation = attach.transform.rotation;
					STModelAttach.msAttachHelper.transform.position = attach.transform.position;
					STModelAttach.msAttachHelperChild.transform.rotation = attachObj.transform.rotation;
					STModelAttach.msAttachHelperChild.transform.position = attachObj.transform.position;
					STModelAttach.msAttachHelper.transform.rotation = attached.rotation;
					STModelAttach.msAttachHelper.transform.position = attached.position;
					if (!wasChildOfAttached)
					{
						attachObj.transform.parent = attached.transform;
					}
					attachObj.transform.rotation = STModelAttach.msAttachHelperChild.transform.rotation;
					attachObj.transform.position = STModelAttach.msAttachHelperChild.transform.position;
					// Reparenting keeps the world pose but can change the local scale, so the old
					// scale is put back only when attachObj was already under attached or setScale
					// asks for it.
					if (wasChildOfAttached | setScale)
					{
						attachObj.transform.localScale = localScale;
					}
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Rebinds only when a child entity or CompObject exists, and only that path sets mResOK.
		/// isBound reports that a child existed and ignores the result of BindToSkeleton. Passing
		/// needboardcast as false skips both the entity notice and DoChangeHanger.
		/// </summary>
		internal bool AttachToSkeleton(bool needboardcast = true)
		{
			bool isBound = false;
			if (this.IsCompMatchSkeleton())
			{
				this.RemoveFromSkeleton();
				this.BindToSkeleton();
				isBound = true;
			}
			if (isBound)
			{
				this.mResOK = true;
			}
			if (this.Model.Entity != null & needboardcast)
			{
				// The hanger name sent here is the one BindToSkeleton just recorded; if the bind
				// failed, it is the name from the previous successful bind.
				this.Model.Entity.SendModelLoaded(this.ModelType, this.Name, new STEntityLoadedDelegate(this.OnResLoaded), this.mLastHangerName, true);
				this.Model.DoChangeHanger();
			}
			return isBound;
		}

		protected void BeginMove()
		{
		}

		public override bool BindToSkeleton()
		{
			STModel ownerModel = this.mOwner as STModel;
			bool result;
			// Needs an STModel owner with a skeleton, plus either a child entity or a component
			// object.
			if (ownerModel == null || ownerModel.Skeleton == null || (this.ChildEntity == null && null == this.CompObject))
			{
				result = false;
			}
			else
			{
				// Refreshes the float target first so that it follows the current ParentHangPoint
				// and follow type.
				this.ResetFloatTrans();
				this.mHHTrans = ownerModel.GetSkeletonTransform(this.ParentHangPoint);
				if (this.mHHTrans == null)
				{
					this.mHHTrans = ownerModel.Skeleton.CompObject.transform;
				}
				GameObject childObject = null;
				Vector3 localScale = Vector3.one;
				if (this.ChildEntity != null)
				{
					localScale = this.ChildEntity.Scale;
					childObject = this.ChildEntity.GameObject;
				}
				else
				{
					// CompObject is reactivated here because RemoveFromSkeleton hides it.
					if (null != this.CompObject)
					{
						this.CompObject.SetActive(true);
						localScale = this.CompObject.transform.localScale;
						childObject = this.CompObject;
					}
				}
				// A missing child hang point is logged, and binding continues with the child's
				// root transform. If a child entity has no GameObject, mCCTrans stays null and
				// DoAttach below fails.
				this.mCCTrans = STGameObjectUtil.GetGameObjectTransform(childObject, this.ChildHangPoint);
				if (this.mCCTrans == null)
				{
					if (null != childObject)
					{
						this.mCCTrans = childObject.transform;
					}
					string msg = "cant find point: " + this.ChildHangPoint + " in attach: " + ((null == childObject) ? string.Empty : childObject.name);
					STLog.LogError(msg, LoggerFile.LF_DEFAULT);
				}
				if (!STModelAttach.DoAttach(childObject, this.mCCTrans, this.mHHTrans, false))
				{
					string errorMsg = string.Concat(new string[]
					{
						"AttachNodeInOffset error of attachname: ",
						this.HangerName,
						" modelname:",
						this.Name,
						" attached bone: ",
						this.ParentHangPoint,
						" attach bone: ",
						this.ChildHangPoint
					});
					STLog.LogError(errorMsg, LoggerFile.LF_DEFAULT);
					result = false;
				}
				else
				{
					if (this.ChildEntity != null)
					{
						this.ChildEntity.ResetEntityScale();
					}
					// Only a successful bind records the names that IsTheSameHanger and
					// IsTheSameEntityAttach compare against.
					this.mLastHangerName = this.HangerName;
					this.mLastParentHangPoint = this.ParentHangPoint;
					this.mLastChildHangPoint = this.ChildHangPoint;
					// A stored non-zero CurPos overrides the bone-derived position unless the
					// follow type is ATTACHED. childObject is non-null here because DoAttach
					// succeeded.
					if (!this.CurPos.Equals(Vector3.zero) && this.FollowType != ATTACH_FOLLOW_TYPE.ATTACHED)
					{
						childObject.transform.position = this.CurPos;
					}
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// FLOAT only refreshes the float bone. SURROUND rebinds unless the last parent hang point
		/// was "CC_Stand", and every other type rebinds. No loaded notice is sent in any of these
		/// cases.
		/// </summary>
		internal void ChangeAttacherHangPoint(ATTACH_FOLLOW_TYPE type)
		{
			this.FollowType = type;
			if (type == ATTACH_FOLLOW_TYPE.FLOAT)
			{
				this.ResetFloatTrans();
				this.BeginMove();
			}
			else
			{
				if (type == ATTACH_FOLLOW_TYPE.SURROUND)
				{
					if (this.mLastParentHangPoint != "CC_Stand")
					{
						this.AttachToSkeleton(false);
					}
					this.BeginMove();
				}
				else
				{
					this.AttachToSkeleton(false);
				}
			}
		}

		/// <summary>
		/// The base data is copied before the type check, so a source that is not an STModelAttach
		/// still changes base fields before false is returned. Only the three hang names are copied
		/// from the attach itself.
		/// </summary>
		internal override bool CloneData(STModelComponent comp)
		{
			bool result;
			if (!base.CloneData(comp))
			{
				result = false;
			}
			else
			{
				STModelAttach srcAttach = comp as STModelAttach;
				if (srcAttach == null)
				{
					result = false;
				}
				else
				{
					this.HangerName = srcAttach.HangerName;
					this.ParentHangPoint = srcAttach.ParentHangPoint;
					this.ChildHangPoint = srcAttach.ChildHangPoint;
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Snaps attachObj to attached's world pose without reparenting it; attach is only
		/// null-checked.
		/// </summary>
		public static void Coincide(GameObject attachObj, Transform attach, Transform attached)
		{
			if (null != attachObj && null != attach && null != attached)
			{
				Matrix4x4 identity = Matrix4x4.identity;
				attachObj.transform.rotation = attached.rotation;
				attachObj.transform.position = attached.position;
			}
		}

		/// <summary>
		/// Destroys the owned child entity and clears the hang names and cached transforms.
		/// HangerName itself is left unchanged.
		/// </summary>
		internal override void Destroy(bool delobj = true)
		{
			base.Destroy(delobj);
			if (this.ChildEntity != null)
			{
				this.ChildEntity.Destroy();
				this.ChildEntity = null;
			}
			this.mParentHangPoint = string.Empty;
			this.mChildHangPoint = string.Empty;
			this.mLastHangerName = string.Empty;
			this.mLastParentHangPoint = string.Empty;
			this.mLastChildHangPoint = string.Empty;
			this.mFloatTrans = null;
			this.mHHTrans = null;
			this.mCCTrans = null;
		}

		/// <summary>
		/// Moves attachObj so that its offset from attach is reproduced relative to attached, and
		/// leaves it parented under attached. For example, if attach sits 0.2 above attachObj's
		/// root, the root ends 0.2 below attached in attached's rotated frame.
		/// </summary>
		public static bool DoAttach(GameObject attachObj, Transform attach, Transform attached, bool setScale = false)
		{
			bool result;
			if (null == attachObj || null == attach || null == attached)
			{
				result = false;
			}
			else
			{
				Vector3 localScale = attachObj.transform.localScale;
				bool wasChildOfAttached = attachObj.transform.parent == attached.transform;
				if (null == STModelAttach.msAttachHelper)
				{
					STModelAttach.msAttachHelper = STGameObjectUtil.NewGameObject("AttachHelper");
				}
				STModelAttach.msAttachHelper.transform.localScale = Vector3.one;
				STModelAttach.msAttachHelper.transform.rotation = attach.transform.rotation;
				STModelAttach.msAttachHelper.transform.position = attach.transform.position;
				// Setting parent keeps the world pose, so attachObj moves with the helper as the
				// helper is placed onto attached.
				attachObj.transform.parent = STModelAttach.msAttachHelper.transform;
				STModelAttach.msAttachHelper.transform.rotation = attached.rotation;
				STModelAttach.msAttachHelper.transform.position = attached.position;
				attachObj.transform.parent = attached.transform;
				// Unless attachObj was already under attached or setScale is true, its local scale
				// is reset to one.
				if (wasChildOfAttached | setScale)
				{
					attachObj.transform.localScale = localScale;
				}
				else
				{
					attachObj.transform.localScale = Vector3.one;
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Looks only at CompObject, so an attached child entity contributes no renderers. When
		/// there is no CompObject the result is an empty list, not null.
		/// </summary>
		internal override List<Renderer> GetActiveRenderer()
		{
			List<Renderer> result;
			if (null != this.CompObject)
			{
				result = STGameObjectUtil.GetGameObjectRenderer(this.CompObject);
			}
			else
			{
				result = new List<Renderer>();
			}
			return result;
		}

		/// <summary>
		/// Uses the entity's direction first, then the object's Euler angles in degrees, and
		/// returns zero when there is neither.
		/// </summary>
		internal Vector3 GetAttachDir()
		{
			Vector3 result;
			if (this.mChildEntity != null)
			{
				result = this.mChildEntity.Direction;
			}
			else
			{
				if (null != this.mCompObj)
				{
					result = this.mCompObj.transform.rotation.eulerAngles;
				}
				else
				{
					result = Vector3.zero;
				}
			}
			return result;
		}

		internal Vector3 GetAttachPos()
		{
			Vector3 result;
			if (this.mChildEntity != null)
			{
				result = this.mChildEntity.Position;
			}
			else
			{
				if (null != this.mCompObj)
				{
					result = this.mCompObj.transform.position;
				}
				else
				{
					result = Vector3.zero;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns Vector3.zero until ResetFloatTrans has cached a bone.
		/// </summary>
		public Vector3 GetFloatTargetPos()
		{
			Vector3 result;
			if (null == this.mFloatTrans)
			{
				result = Vector3.zero;
			}
			else
			{
				result = this.mFloatTrans.position;
			}
			return result;
		}

		/// <summary>
		/// Follows the parent bone found by the last bind, and returns zero before any bind.
		/// </summary>
		public Vector3 GetSurroundTargetPos(bool random = false)
		{
			Vector3 result;
			if (null == this.mHHTrans)
			{
				result = Vector3.zero;
			}
			else
			{
				result = this.mHHTrans.position;
			}
			return result;
		}

		public override bool IsCompMatchSkeleton()
		{
			return this.ChildEntity != null || null != this.CompObject;
		}

		public override bool IsLoaded()
		{
			return this.mResOK;
		}

		/// <summary>
		/// A null entity counts as a match. Otherwise both recorded hang points and the entity
		/// instance must all match.
		/// </summary>
		internal bool IsTheSameEntityAttach(string hhhang, string cchang, Entity entity)
		{
			return entity == null || (!(hhhang != this.mLastParentHangPoint) && !(cchang != this.mLastChildHangPoint) && this.ChildEntity == entity);
		}

		/// <summary>
		/// Requires the same follow type, a prior successful bind, an existing CompObject and the
		/// same path name before it compares all three recorded names. An attach that has only an
		/// entity and no CompObject therefore never matches.
		/// </summary>
		internal bool IsTheSameHanger(string hangername, string parenthang, string childhang, string pathname, ATTACH_FOLLOW_TYPE type)
		{
			bool result;
			if (this.FollowType != type)
			{
				result = false;
			}
			else
			{
				if (string.IsNullOrEmpty(this.mLastHangerName) || null == this.CompObject)
				{
					result = false;
				}
				else
				{
					if (pathname != this.Name)
					{
						result = false;
					}
					else
					{
						result = (!(hangername != this.mLastHangerName) && !(parenthang != this.mLastParentHangPoint) && !(childhang != this.mLastChildHangPoint));
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Reapplies the attach every frame for a loaded child entity so that it follows mHHTrans;
		/// an attach that has only a CompObject is not touched here. If either cached transform is
		/// null, DoAttach returns false and nothing moves.
		/// </summary>
		public override void LateUpdate(uint deltime)
		{
			if (this.ChildEntity != null && this.ChildEntity.IsLoaded() && this.ChildEntity.GameObject != null)
			{
				STModelAttach.DoAttach(this.ChildEntity.GameObject, this.mCCTrans, this.mHHTrans, false);
			}
		}

		public override bool Load(UEBinaryFile fs, uint version)
		{
			bool result;
			if (fs == null || fs.Reader == null)
			{
				result = false;
			}
			else
			{
				if (!base.Load(fs, version))
				{
					result = false;
				}
				else
				{
					// Data older than version 13 leaves FloatMoveAcceleration unchanged. Save
					// always writes it, so the two layouts agree only from version 13 onward.
					if (version >= 13U)
					{
						this.FloatMoveAcceleration = fs.Reader.ReadSingle();
					}
					result = true;
				}
			}
			return result;
		}

		private void LoadEntityInEditor()
		{
		}

		/// <summary>
		/// Clears the model data after the base call and takes name only when it is non-empty, then
		/// runs the component's Load.
		/// </summary>
		internal override bool LoadModelPart(Action<STEntityMessageParam> OnLoaded, string name = "")
		{
			base.LoadModelPart(OnLoaded, name);
			base.ModelData.Clear();
			if (!string.IsNullOrEmpty(name))
			{
				this.Name = name;
			}
			return this.Load();
		}

		/// <summary>
		/// Reacts only to ENTITY load messages for a child entity that already has its GameObject,
		/// then rebinds and broadcasts.
		/// </summary>
		private void OnLoadedEntityInEditor(STEntityMessageParam param)
		{
			if (param.LoadType == STMODEL_TYPE.ENTITY && this.ChildEntity != null && null != this.ChildEntity.GameObject)
			{
				this.AttachToSkeleton(true);
			}
		}

		/// <summary>
		/// Binding and broadcasting happen only after the base has accepted the asset.
		/// </summary>
		protected override bool OnLoadModelAsset(string name, UnityEngine.Object obj)
		{
			bool result;
			if (!base.OnLoadModelAsset(name, obj))
			{
				result = false;
			}
			else
			{
				this.AttachToSkeleton(true);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// CompObject is detached to the scene root and hidden; BindToSkeleton undoes the hiding
		/// when it reactivates it.
		/// </summary>
		public override void RemoveFromSkeleton()
		{
			if (this.ChildEntity != null)
			{
				this.ChildEntity.Parent = null;
			}
			if (null != this.mCompObj)
			{
				this.mCompObj.transform.parent = null;
				this.mCompObj.SetActive(false);
			}
		}

		/// <summary>
		/// Float follow uses ParentHangPoint and every other type uses "HH_RightHandWeapon". A bone
		/// that cannot be found leaves the previous mFloatTrans in place.
		/// </summary>
		private void ResetFloatTrans()
		{
			STModel ownerModel = this.mOwner as STModel;
			if (ownerModel != null)
			{
				string boneName = "HH_RightHandWeapon";
				if (this.FollowType == ATTACH_FOLLOW_TYPE.FLOAT)
				{
					boneName = this.ParentHangPoint;
				}
				Transform skeletonTransform = ownerModel.GetSkeletonTransform(boneName);
				if (null != skeletonTransform && this.mFloatTrans != skeletonTransform)
				{
					this.mFloatTrans = skeletonTransform;
				}
			}
		}

		public override bool Save(UEBinaryFile fs)
		{
			bool result;
			if (fs == null || fs.Writer == null)
			{
				result = false;
			}
			else
			{
				if (!base.Save(fs))
				{
					result = false;
				}
				else
				{
					// Written unconditionally after the base data, which is the position Load
					// reads it from for version 13 and later.
					fs.Writer.Write(this.FloatMoveAcceleration);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// For a CompObject, dir becomes the local forward axis with world right as the up hint.
		/// For an entity, the vector is passed through unchanged. CurDir records it in both cases.
		/// </summary>
		internal void SetAttachDir(Vector3 dir)
		{
			this.CurDir = dir;
			if (this.mChildEntity != null)
			{
				this.mChildEntity.Direction = dir;
			}
			else
			{
				if (null != this.mCompObj)
				{
					this.mCompObj.transform.localRotation = Quaternion.LookRotation(dir, Vector3.right);
				}
			}
		}

		/// <summary>
		/// CurPos changes only when something was actually moved, so BindToSkeleton never restores
		/// a position that was not applied.
		/// </summary>
		internal void SetAttachPos(Vector3 pos)
		{
			if (this.mChildEntity != null)
			{
				this.mChildEntity.Position = pos;
				this.CurPos = pos;
			}
			else
			{
				if (null != this.mCompObj)
				{
					this.mCompObj.transform.position = pos;
					this.CurPos = pos;
				}
			}
		}

		/// <summary>
		/// CompObject takes priority here, which is the reverse of position and direction, where
		/// the entity wins.
		/// </summary>
		internal void SetAttachRotate(Vector3 axe, float degree)
		{
			if (null != this.mCompObj)
			{
				this.mCompObj.transform.Rotate(axe, degree);
			}
			else
			{
				if (this.mChildEntity != null && null != this.mChildEntity.transform)
				{
					this.mChildEntity.transform.Rotate(axe, degree);
				}
			}
		}

		internal override void SetRenderLayer(int layer, string excepthang = "")
		{
			// The hanger named by excepthang is skipped entirely. An entity receives excepthang so
			// that it can apply the same rule further down.
			bool isExceptedHanger = !string.IsNullOrEmpty(excepthang) && excepthang == this.HangerName;
			if (!isExceptedHanger)
			{
				if (this.ChildEntity != null)
				{
					this.ChildEntity.SetRenderLayer(layer, excepthang);
				}
				else
				{
					if (null != this.CompObject)
					{
						STGameObjectUtil.SetLayer(this.CompObject, layer, false);
					}
				}
			}
		}

		public override void SetVisible(bool bv)
		{
			if (null != this.CompObject)
			{
				this.CompObject.SetActive(bv);
			}
		}

		internal override void Tick(uint deltime)
		{
			if (this.mCurTime == 0f)
			{
				this.mCurTime = Time.realtimeSinceStartup;
			}
			this.mCurTime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Shared helper object, created on first use and reused by every instance and every attach
		/// call.
		/// </summary>
		public static GameObject msAttachHelper;

		/// <summary>
		/// Child of msAttachHelper. AttachNodeInOffset uses it to carry attachObj's pose while the
		/// helper moves.
		/// </summary>
		private static GameObject msAttachHelperChild;

		/// <summary>
		/// Hang point on the child, resolved in BindToSkeleton; it is the child's root transform
		/// when the named point is missing.
		/// </summary>
		protected Transform mCCTrans;

		protected Entity mChildEntity;

		protected string mChildHangPoint;

		private float mCurTime;

		/// <summary>
		/// Bone used as the float follow target, set by ResetFloatTrans.
		/// </summary>
		protected Transform mFloatTrans;

		protected string mHangerName;

		/// <summary>
		/// Bone on the owner's skeleton that the child attaches to; it is the skeleton root when
		/// ParentHangPoint is not found.
		/// </summary>
		protected Transform mHHTrans;

		/// <summary>
		/// These three names are recorded only after a successful bind and are cleared by Destroy.
		/// </summary>
		protected string mLastChildHangPoint;

		protected string mLastHangerName;

		protected string mLastParentHangPoint;

		protected string mParentHangPoint;
	}
}
