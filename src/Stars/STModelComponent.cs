/*
 * Base class for the live model parts owned by an STModel. It turns a loaded asset into an
 * instantiated GameObject, tracks load state and flags, and reports completion to the owner's
 * entity. CreateComponent picks the subclass from an STMODEL_TYPE. Callers register a callback
 * through LoadModelPart, subclasses then call Load, and assets reach OnLoadModelAsset through
 * OnLoaded. mCompObj, mResOK and mNeedCombine change together: DestoryObject and Destroy clear
 * them, and a fresh instance raises mNeedCombine. Save and Load move a single Int32 user ID.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Stars
{
    // 模型组件
    public class STModelComponent : BaseComponent
    {
        /// <summary>
        /// Set once in the constructor and exposed as ModelType.
        /// </summary>
        protected STMODEL_TYPE _Type = STMODEL_TYPE.INVALID;

        // 游戏对象
        protected GameObject mCompObj;

        // 可以多个
        protected bool mMultiple = false;

        // 是否需要重新创建组件
        protected bool mNeedCombine = false;

        //资源对象
        protected Object mObj;

        // 资源成功获取
        protected bool mResOK = false;

        // 路径信息
        protected string mName = string.Empty;

        // 标识ID
        protected int mUserID = -1;

        /// <summary>
        /// Register through AddLoadedAction or LoadModelPart; both remove before adding, so
        /// repeated calls do not duplicate a handler.
        /// </summary>
        public Action<STEntityMessageParam> OnResLoaded;

        public STModelComponent(STMODEL_TYPE type)
        {
            _Type = type;
            State = MODEL_PART_LOAD_STATE.INIT;
        }

        /// <summary>
        /// Each component owns its combine data; Destroy empties it.
        /// </summary>
        protected STModelCombineData mModelData = new STModelCombineData();
        protected bool mVisible = true;
        public void AddLoadedAction(Action<STEntityMessageParam> action)
        {
            OnResLoaded -= action;
            OnResLoaded += action;
        }


        /// <summary>
        /// 绑定到骨架层级
        /// </summary>
        public virtual bool BindToSkeleton()
        {
            return true;
        }

        /// <summary>
        /// A name containing Fbx or fbx is never stored. If the current name has no fbx, it is
        /// kept: current hero plus new b.fbx stays hero. If the current name has fbx, it is
        /// cleared: current a.fbx plus new b.fbx becomes empty. Any other name, including an empty
        /// one, replaces the current name.
        /// </summary>
        protected void CheckName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                if (name.Contains("Fbx") || name.Contains("fbx"))
                {
                    if (!mName.Contains("Fbx") && !mName.Contains("fbx"))
                        return;
                    mName = string.Empty;
                    return;
                }
            }
            mName = name;
        }

        public virtual void ClearCallBack()
        {

        }

        internal virtual bool CloneData(STModelComponent comp)
        {
            // The name goes through the Name setter, so CheckName's rules apply to the copied
            // value.
            Name = comp.Name;
            mUserID = comp.mUserID;
            return true;
        }

        // 创建实例
        internal static STModelComponent CreateComponent(STMODEL_TYPE type)
        {
            // Types not listed here, INVALID among them, give null.
            switch (type)
            {
                // 骨骼
                case STMODEL_TYPE.SKELETON:
                    return new STModelSkeleton();
                // 蒙皮
                case STMODEL_TYPE.SKIN:
                    return new STModelSkin();
                // 装备
                case STMODEL_TYPE.ATTACH:
                    return new STModelAttach();
                // 动画
                case STMODEL_TYPE.ANIMATION:
                    return new UEModelAnimation();
                // 动态凸包
                case STMODEL_TYPE.DYNCOV:
                    return new STModelDynCov();
            }
            return null;
        }

        public virtual void DestoryObject()
        {
            if (null != mCompObj)
            {
                // Unity destroys the object at the end of the frame, but the reference is dropped
                // now, so IsLoaded turns false at once.
                UnityEngine.Object.Destroy(mCompObj);
                mCompObj = null;
            }

            mResOK = false;
            mNeedCombine = false;
        }

        internal virtual void Destroy(bool delobj = true)
        {
            ClearCallBack();

            // With delobj false, only the reference is dropped and the flags are reset; the
            // GameObject stays in the scene.
            if (delobj)
                DestoryObject();
            else
            {
                mCompObj = null;
                mResOK = false;
                mNeedCombine = false;
            }

            // The name is cleared directly, bypassing CheckName.
            mName = string.Empty;
            mModelData.Clear();

        }

        internal LOADPRIORITY LoadPriority
        {
            get;
            set;
        }

        // 获得模型组成
        internal virtual List<Renderer> GetActiveRenderer()
        {
            return new List<Renderer>();
        }

        internal float LoadTime
        {
            get;
            set;
        }

        internal virtual string GetLoadPathName()
        {
            return Name;
        }

        // 取得指定名称的骨骼
        protected Transform GetModelTransformByName(string name)
        {
            // Returns null when there is no STModel owner to search.
            if (null == Model)
                return null;
            return Model.GetSkeletonTransform(name);
        }

        public virtual bool IsCompMatchSkeleton()
        {
            if (null == CompObject)
            {
                return false;
            }
            return true;
        }

        // 是否已经加载
        public virtual bool IsLoaded()
        {
            // Needs both the flag and an instance. The empty-name path in Load sets mResOK without
            // creating an object, so this stays false there.
            return mResOK && null != mCompObj;
        }

        public virtual bool Load()
        {
            bool bRet = false;

            // Name is empty
            if (mName.Length <= 0)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mResOK = true;
                return false;
            }

            State = MODEL_PART_LOAD_STATE.LOADING_COMPONENT;
            // Records real time since startup at the moment loading begins.
            LoadTime = Time.realtimeSinceStartup;
            mResOK = false;
            if (!bRet)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
            }
           
            return bRet;
        }

        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
                return false;

            // The user ID is the only field in the base record; Save writes it back at the same
            // position.
            mUserID = fs.Reader.ReadInt32();
            return true;
        }

        internal virtual bool LoadModelPart(Action<STEntityMessageParam> OnLoaded, string name = "")
        {
            // Resets the state and clears old callbacks before registering the new one. It starts
            // no load itself; subclasses call Load afterwards.
            State = MODEL_PART_LOAD_STATE.INIT;
            ClearCallBack();
            OnResLoaded -= OnLoaded;
            OnResLoaded += OnLoaded;
            return true;
        }

        // 资源处理
        protected void OnLoaded(string name, object obj)
        {
            // Results that are not a UnityEngine.Object become null and take the failure path.
            OnLoadModelAsset(name, obj as Object);
        }

        protected virtual bool OnLoadModelAsset(string name, Object obj)
        {
            if (null == obj)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                mNeedCombine = false;
                mResOK = false;
                return false;
            }

            // An existing instance whose name matches the asset is reused. Instance names have
            // (Clone) stripped below, so reloading asset Hero finds instance Hero, skips
            // instantiation and only notifies the owner's entity.
            if (null != mCompObj && mCompObj.name == obj.name)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
                mNeedCombine = false;
                mResOK = true;
                if (Model.Entity != null)
                {
                    Model.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty, true);
                }
                return true;
            }
            // Otherwise the old instance is destroyed, a fresh copy replaces it, and mNeedCombine
            // is raised for that copy.
            DestoryObject();
            if (null == mCompObj)
            {
                // The cast yields null when the asset is not a GameObject, and the check below
                // then reports failure.
                mCompObj = Object.Instantiate(obj) as GameObject;
                mNeedCombine = true;
            }

            if (null == mCompObj)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                STLog.LogMsg("obj: " + name + " is null", LoggerFile.LF_DEFAULT);
                return false;
            }
            mResOK = true;
            // Unity names copies like Hero(Clone). Stripping that suffix back to Hero is what lets
            // the reuse check above match on the next load.
            mCompObj.name = mCompObj.name.Replace("(Clone)", string.Empty);
            State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
            return true;
        }

        protected virtual void PreLoadAsset()
        { }

        internal void ReleaseData()
        {
            // Destroys only when an instance exists, so calling this twice is harmless.
            if (null != mCompObj)
            {
               
                DestoryObject();
            }
        }

        public virtual void RemoveFromSkeleton()
        {
            if (null != mCompObj)
            {
                // Moves the object to the scene root without destroying it.
                mCompObj.transform.parent = null;
            }
        }

        public virtual bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
                return false;

            // Written in the same position that Load reads it from.
            fs.Writer.Write(mUserID);
            return true;
        }

        protected virtual void SetName()
        { }

        internal virtual void SetRenderLayer(int layer, string excepthang = "")
        {
        }

        public virtual void SetVisible(bool bv)
        { }


        public bool CanMulity
        {
            get
            {
                return mMultiple;
            }
        }

        internal GameObject CompObject
        {
            get { return mCompObj; }
        }

        /// <summary>
        /// The setter goes through CheckName, so an assignment may keep the old name or clear it
        /// instead of storing the new value.
        /// </summary>
        public virtual string Name
        {
            get { return mName; }
            set { CheckName(value); }
        }

        internal bool NeedCombine
        {
            get { return mNeedCombine; }
            set { mNeedCombine = value; }
        }

        internal MODEL_PART_LOAD_STATE State
        {
            get;
            set;
        }

        internal STModelCombineData ModelData
        {
            get { return mModelData; }
        }

        // 模型类型
        public STMODEL_TYPE ModelType
        {
            get { return _Type; }
        }

        public STModel Model
        {
            // Null when there is no owner or the owner is not an STModel.
            get { return mOwner as STModel; }
        }

    }
}
