using System;
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
	[STModelTypeNameAttribute(STMODEL_TYPE.ATTACH)]
	[STDisplayName("模型挂件")]
	public class STModelAttach : STModelComponent
	{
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

		public static bool AttachNodeInOffset(GameObject attachObj, Transform attach, Transform attached, bool setScale = false)
		{
			bool flag = null == attachObj || null == attach || null == attached;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				bool flag2 = attachObj.transform == attach;
				if (flag2)
				{
					bool flag3 = attachObj.transform.parent != attached.transform;
					if (flag3)
					{
						attachObj.transform.parent = attached.transform;
					}
					attachObj.transform.rotation = attached.transform.rotation;
					attachObj.transform.position = attached.transform.position;
				}
				else
				{
					Vector3 localScale = attachObj.transform.localScale;
					bool flag4 = attachObj.transform.parent == attached.transform;
					bool flag5 = null == STModelAttach.msAttachHelper;
					if (flag5)
					{
						STModelAttach.msAttachHelper = new GameObject("AttachHelper");
					}
					if (null == STModelAttach.msAttachHelperChild)
					{
						STModelAttach.msAttachHelperChild = new GameObject("AttachHelperChild");
						STModelAttach.msAttachHelperChild.transform.parent = STModelAttach.msAttachHelper.transform;
					}
					STModelAttach.msAttachHelper.transform.localScale = Vector3.one;
					STModelAttach.msAttachHelper.transform.rotation = attach.transform.rotation;
					STModelAttach.msAttachHelper.transform.position = attach.transform.position;
					STModelAttach.msAttachHelperChild.transform.rotation = attachObj.transform.rotation;
					STModelAttach.msAttachHelperChild.transform.position = attachObj.transform.position;
					STModelAttach.msAttachHelper.transform.rotation = attached.rotation;
					STModelAttach.msAttachHelper.transform.position = attached.position;
					bool flag6 = !flag4;
					if (flag6)
					{
						attachObj.transform.parent = attached.transform;
					}
					attachObj.transform.rotation = STModelAttach.msAttachHelperChild.transform.rotation;
					attachObj.transform.position = STModelAttach.msAttachHelperChild.transform.position;
					bool flag7 = flag4 | setScale;
					if (flag7)
					{
						attachObj.transform.localScale = localScale;
					}
				}
				result = true;
			}
			return result;
		}

		internal bool AttachToSkeleton(bool needboardcast = true)
		{
			bool flag = false;
			bool flag2 = this.IsCompMatchSkeleton();
			if (flag2)
			{
				this.RemoveFromSkeleton();
				this.BindToSkeleton();
				flag = true;
			}
			bool flag3 = flag;
			if (flag3)
			{
				this.mResOK = true;
			}
			bool flag4 = this.Model.Entity != null & needboardcast;
			if (flag4)
			{
				this.Model.Entity.SendModelLoaded(this.ModelType, this.Name, new STEntityLoadedDelegate(this.OnResLoaded), this.mLastHangerName, true);
				this.Model.DoChangeHanger();
			}
			return flag;
		}

		protected void BeginMove()
		{
		}

		public override bool BindToSkeleton()
		{
			STModel stmodel = this.mOwner as STModel;
			bool flag = stmodel == null || stmodel.Skeleton == null || (this.ChildEntity == null && null == this.CompObject);
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				this.ResetFloatTrans();
				this.mHHTrans = stmodel.GetSkeletonTransform(this.ParentHangPoint);
				bool flag3 = this.mHHTrans == null;
				if (flag3)
				{
					this.mHHTrans = stmodel.Skeleton.CompObject.transform;
				}
				GameObject gameObject = null;
				Vector3 localScale = Vector3.one;
				bool flag4 = this.ChildEntity != null;
				if (flag4)
				{
					localScale = this.ChildEntity.Scale;
					gameObject = this.ChildEntity.GameObject;
				}
				else
				{
					bool flag5 = null != this.CompObject;
					if (flag5)
					{
						this.CompObject.SetActive(true);
						localScale = this.CompObject.transform.localScale;
						gameObject = this.CompObject;
					}
				}
				this.mCCTrans = STGameObjectUtil.GetGameObjectTransform(gameObject, this.ChildHangPoint);
				bool flag6 = this.mCCTrans == null;
				if (flag6)
				{
					bool flag7 = null != gameObject;
					if (flag7)
					{
						this.mCCTrans = gameObject.transform;
					}
					string msg = "cant find point: " + this.ChildHangPoint + " in attach: " + ((null == gameObject) ? string.Empty : gameObject.name);
					STLog.LogError(msg, LoggerFile.LF_DEFAULT);
				}
				bool flag8 = !STModelAttach.DoAttach(gameObject, this.mCCTrans, this.mHHTrans, false);
				if (flag8)
				{
					string msg2 = string.Concat(new string[]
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
					STLog.LogError(msg2, LoggerFile.LF_DEFAULT);
					result = false;
				}
				else
				{
					bool flag9 = this.ChildEntity != null;
					if (flag9)
					{
						this.ChildEntity.ResetEntityScale();
					}
					this.mLastHangerName = this.HangerName;
					this.mLastParentHangPoint = this.ParentHangPoint;
					this.mLastChildHangPoint = this.ChildHangPoint;
					bool flag10 = !this.CurPos.Equals(Vector3.zero) && this.FollowType != ATTACH_FOLLOW_TYPE.ATTACHED;
					if (flag10)
					{
						gameObject.transform.position = this.CurPos;
					}
					result = true;
				}
			}
			return result;
		}

		internal void ChangeAttacherHangPoint(ATTACH_FOLLOW_TYPE type)
		{
			this.FollowType = type;
			bool flag = type == ATTACH_FOLLOW_TYPE.FLOAT;
			if (flag)
			{
				this.ResetFloatTrans();
				this.BeginMove();
			}
			else
			{
				bool flag2 = type == ATTACH_FOLLOW_TYPE.SURROUND;
				if (flag2)
				{
					bool flag3 = this.mLastParentHangPoint != "CC_Stand";
					if (flag3)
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

		internal override bool CloneData(STModelComponent comp)
		{
			bool flag = !base.CloneData(comp);
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				STModelAttach stmodelAttach = comp as STModelAttach;
				bool flag2 = stmodelAttach == null;
				if (flag2)
				{
					result = false;
				}
				else
				{
					this.HangerName = stmodelAttach.HangerName;
					this.ParentHangPoint = stmodelAttach.ParentHangPoint;
					this.ChildHangPoint = stmodelAttach.ChildHangPoint;
					result = true;
				}
			}
			return result;
		}

		public static void Coincide(GameObject attachObj, Transform attach, Transform attached)
		{
			bool flag = null != attachObj && null != attach && null != attached;
			if (flag)
			{
				Matrix4x4 identity = Matrix4x4.identity;
				attachObj.transform.rotation = attached.rotation;
				attachObj.transform.position = attached.position;
			}
		}

		internal override void Destroy(bool delobj = true)
		{
			base.Destroy(delobj);
			bool flag = this.ChildEntity != null;
			if (flag)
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

		public static bool DoAttach(GameObject attachObj, Transform attach, Transform attached, bool setScale = false)
		{
			bool flag = null == attachObj || null == attach || null == attached;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				Vector3 localScale = attachObj.transform.localScale;
				bool flag2 = attachObj.transform.parent == attached.transform;
				bool flag3 = null == STModelAttach.msAttachHelper;
				if (flag3)
				{
					STModelAttach.msAttachHelper = STGameObjectUtil.NewGameObject("AttachHelper");
				}
				STModelAttach.msAttachHelper.transform.localScale = Vector3.one;
				STModelAttach.msAttachHelper.transform.rotation = attach.transform.rotation;
				STModelAttach.msAttachHelper.transform.position = attach.transform.position;
				attachObj.transform.parent = STModelAttach.msAttachHelper.transform;
				STModelAttach.msAttachHelper.transform.rotation = attached.rotation;
				STModelAttach.msAttachHelper.transform.position = attached.position;
				attachObj.transform.parent = attached.transform;
				bool flag4 = flag2 | setScale;
				if (flag4)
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

		internal override List<Renderer> GetActiveRenderer()
		{
			bool flag = null != this.CompObject;
			List<Renderer> result;
			if (flag)
			{
				result = STGameObjectUtil.GetGameObjectRenderer(this.CompObject);
			}
			else
			{
				result = new List<Renderer>();
			}
			return result;
		}

		internal Vector3 GetAttachDir()
		{
			bool flag = this.mChildEntity != null;
			Vector3 result;
			if (flag)
			{
				result = this.mChildEntity.Direction;
			}
			else
			{
				bool flag2 = null != this.mCompObj;
				if (flag2)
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
			bool flag = this.mChildEntity != null;
			Vector3 result;
			if (flag)
			{
				result = this.mChildEntity.Position;
			}
			else
			{
				bool flag2 = null != this.mCompObj;
				if (flag2)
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

		public Vector3 GetFloatTargetPos()
		{
			bool flag = null == this.mFloatTrans;
			Vector3 result;
			if (flag)
			{
				result = Vector3.zero;
			}
			else
			{
				result = this.mFloatTrans.position;
			}
			return result;
		}

		public Vector3 GetSurroundTargetPos(bool random = false)
		{
			bool flag = null == this.mHHTrans;
			Vector3 result;
			if (flag)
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

		internal bool IsTheSameEntityAttach(string hhhang, string cchang, Entity entity)
		{
			return entity == null || (!(hhhang != this.mLastParentHangPoint) && !(cchang != this.mLastChildHangPoint) && (object)this.ChildEntity == (object)entity);
		}

		internal bool IsTheSameHanger(string hangername, string parenthang, string childhang, string pathname, ATTACH_FOLLOW_TYPE type)
		{
			bool result;
			bool flag = this.FollowType != type;
			if (flag)
			{
				result = false;
			}
			else
			{
				bool flag2 = string.IsNullOrEmpty(this.mLastHangerName) || null == this.CompObject;
				if (flag2)
				{
					result = false;
				}
				else
				{
					bool flag3 = pathname != this.Name;
					if (flag3)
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

		public override void LateUpdate(uint deltime)
		{
			bool flag = this.ChildEntity != null && this.ChildEntity.IsLoaded() && this.ChildEntity.GameObject != null;
			if (flag)
			{
				STModelAttach.DoAttach(this.ChildEntity.GameObject, this.mCCTrans, this.mHHTrans, false);
			}
		}

		public override bool Load(UEBinaryFile fs, uint version)
		{
			bool flag = fs == null || fs.Reader == null;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				bool flag2 = !base.Load(fs, version);
				if (flag2)
				{
					result = false;
				}
				else
				{
					bool flag3 = version >= 13U;
					if (flag3)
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

		internal override bool LoadModelPart(Action<STEntityMessageParam> OnLoaded, string name = "")
		{
			base.LoadModelPart(OnLoaded, name);
			base.ModelData.Clear();
			bool flag = !string.IsNullOrEmpty(name);
			if (flag)
			{
				this.Name = name;
			}
			return this.Load();
		}

		private void OnLoadedEntityInEditor(STEntityMessageParam param)
		{
			bool flag = param.LoadType == STMODEL_TYPE.ENTITY && this.ChildEntity != null && null != this.ChildEntity.GameObject;
			if (flag)
			{
				this.AttachToSkeleton(true);
			}
		}

		protected override bool OnLoadModelAsset(string name, UnityEngine.Object obj)
		{
			bool flag = !base.OnLoadModelAsset(name, obj);
			bool result;
			if (flag)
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

		public override void RemoveFromSkeleton()
		{
			bool flag = this.ChildEntity != null;
			if (flag)
			{
				this.ChildEntity.Parent = null;
			}
			bool flag2 = null != this.mCompObj;
			if (flag2)
			{
				this.mCompObj.transform.parent = null;
				this.mCompObj.SetActive(false);
			}
		}

		private void ResetFloatTrans()
		{
			STModel stmodel = this.mOwner as STModel;
			bool flag = stmodel != null;
			if (flag)
			{
				string boneName = "HH_RightHandWeapon";
				bool flag2 = this.FollowType == ATTACH_FOLLOW_TYPE.FLOAT;
				if (flag2)
				{
					boneName = this.ParentHangPoint;
				}
				Transform skeletonTransform = stmodel.GetSkeletonTransform(boneName);
				bool flag3 = null != skeletonTransform && this.mFloatTrans != skeletonTransform;
				if (flag3)
				{
					this.mFloatTrans = skeletonTransform;
				}
			}
		}

		public override bool Save(UEBinaryFile fs)
		{
			bool flag = fs == null || fs.Writer == null;
			bool result;
			if (flag)
			{
				result = false;
			}
			else
			{
				bool flag2 = !base.Save(fs);
				if (flag2)
				{
					result = false;
				}
				else
				{
					fs.Writer.Write(this.FloatMoveAcceleration);
					result = true;
				}
			}
			return result;
		}

		internal void SetAttachDir(Vector3 dir)
		{
			this.CurDir = dir;
			bool flag = this.mChildEntity != null;
			if (flag)
			{
				this.mChildEntity.Direction = dir;
			}
			else
			{
				bool flag2 = null != this.mCompObj;
				if (flag2)
				{
					this.mCompObj.transform.localRotation = Quaternion.LookRotation(dir, Vector3.right);
				}
			}
		}

		internal void SetAttachPos(Vector3 pos)
		{
			bool flag = this.mChildEntity != null;
			if (flag)
			{
				this.mChildEntity.Position = pos;
				this.CurPos = pos;
			}
			else
			{
				bool flag2 = null != this.mCompObj;
				if (flag2)
				{
					this.mCompObj.transform.position = pos;
					this.CurPos = pos;
				}
			}
		}

		internal void SetAttachRotate(Vector3 axe, float degree)
		{
			bool flag = null != this.mCompObj;
			if (flag)
			{
				this.mCompObj.transform.Rotate(axe, degree);
			}
			else
			{
				bool flag2 = this.mChildEntity != null && null != this.mChildEntity.transform;
				if (flag2)
				{
					this.mChildEntity.transform.Rotate(axe, degree);
				}
			}
		}

		internal override void SetRenderLayer(int layer, string excepthang = "")
		{
			bool flag = !string.IsNullOrEmpty(excepthang) && excepthang == this.HangerName;
			if (!flag)
			{
				bool flag2 = this.ChildEntity != null;
				if (flag2)
				{
					this.ChildEntity.SetRenderLayer(layer, excepthang);
				}
				else
				{
					bool flag3 = null != this.CompObject;
					if (flag3)
					{
						STGameObjectUtil.SetLayer(this.CompObject, layer, false);
					}
				}
			}
		}

		public override void SetVisible(bool bv)
		{
			bool flag = null != this.CompObject;
			if (flag)
			{
				this.CompObject.SetActive(bv);
			}
		}

		internal override void Tick(uint deltime)
		{
			bool flag = this.mCurTime == 0f;
			if (flag)
			{
				this.mCurTime = Time.realtimeSinceStartup;
			}
			this.mCurTime = Time.realtimeSinceStartup;
		}

		public static GameObject msAttachHelper;

		private static GameObject msAttachHelperChild;

		protected Transform mCCTrans;

		protected Entity mChildEntity;

		protected string mChildHangPoint;

		private float mCurTime;

		protected Transform mFloatTrans;

		protected string mHangerName;

		protected Transform mHHTrans;

		protected string mLastChildHangPoint;

		protected string mLastHangerName;

		protected string mLastParentHangPoint;

		protected string mParentHangPoint;
	}
}
