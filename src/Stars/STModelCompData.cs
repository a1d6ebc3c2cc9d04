/*
 * Holds the load state and serialized record for one model part that is described by data rather
 * than by a live object. Load checks the name, resets the state and moves it to LOADING_COMPONENT.
 * OnDataLoaded later sets success or failure depending on whether an asset arrived, then calls
 * SendOnLoaded, which reports through OnResLoaded. Load and Save each move one Int32, so records
 * stay in step with the stream layout.
 */
using System;
using UnityEngine;


namespace Stars
{
    // 模型组件数据
    public class STModelCompData
    {

        // 类型
        protected STMODEL_TYPE _Type = STMODEL_TYPE.INVALID;

        // 模型数据
        protected STModelCombineData mModelData;

        // 是否需要重新创建组件
        protected bool mNeedCombine = false;

        // 资源名称
        protected string mName = string.Empty;

        /// <summary>
        /// Every part starts in INIT with NORMAL priority and the USE_LIFE stay type, and gets its
        /// own empty combine data.
        /// </summary>
        public STModelCompData(STMODEL_TYPE type)
        {
            _Type = type;
            State = MODEL_PART_LOAD_STATE.INIT;
            LoadPriority = LOADPRIORITY.NORMAL;
            StayType = ASSET_STAY_TYPE.USE_LIFE;
            mModelData = new STModelCombineData();
        }

        public Action<STEntityMessageParam> OnResLoaded;

        internal LOADPRIORITY LoadPriority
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

        internal virtual string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        internal MODEL_PART_LOAD_STATE State
        {
            get;
            set;
        }

        internal ASSET_STAY_TYPE StayType
        {
            get;
            set;
        }

        public void AddLoadedAction(Action<STEntityMessageParam> action)
        {
            // Removing before adding keeps a delegate from being registered twice. Removing one
            // that is not registered does nothing.
            OnResLoaded -= action;
            OnResLoaded += action;
        }

        // 是否已经加载
        public virtual bool IsLoaded()
        {
            // Failure counts as loaded too, so anything polling this stops waiting either way.
            return State == MODEL_PART_LOAD_STATE.LOADING_SUCCED ||
                    State == MODEL_PART_LOAD_STATE.LOADING_FAILED;
        }

        public virtual bool Load()
        {
            // An empty name fails at once and skips ReleaseData.
            if (mName.Length <= 0)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
                return false;
            }

            // ReleaseData puts the state back to INIT just before it moves on to
            // LOADING_COMPONENT.
            ReleaseData();

            State = MODEL_PART_LOAD_STATE.LOADING_COMPONENT;
            // Keeps the name this load started with.
            mLastName = mName;
            return true;
        }

        public virtual bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
                return false;

            // The Int32 is read and discarded, matching the 0 that Save writes, so the stream
            // position stays in step.
            fs.Reader.ReadInt32();
            return true;
        }

        internal virtual bool LoadModelPart(Action<STEntityMessageParam> OnLoaded)
        {
            // Same remove-then-add as AddLoadedAction, so repeated calls leave one registration.
            OnResLoaded -= OnLoaded;
            OnResLoaded += OnLoaded;
            return Load();
        }

        protected virtual void OnDataLoaded(string name, object obj)
        {
            if (obj == null)
            {
                State = MODEL_PART_LOAD_STATE.LOADING_FAILED;
            }
            else
            {
                State = MODEL_PART_LOAD_STATE.LOADING_SUCCED;
            }
            SendOnLoaded();
        }

        internal virtual void ReleaseData()
        {
            State = MODEL_PART_LOAD_STATE.INIT;
        }

        public virtual bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
                return false;

            fs.Writer.Write(0);
            return true;
        }

        protected virtual void SendOnLoaded()
        {
            if (null != OnResLoaded)
            {
                // Only sent when a handler exists. Each part reports IsAllLoaded as false; the
                // type and Name tell the receiver which part finished.
                STEntityMessageParam param = new STEntityMessageParam();
                param.LoadType = _Type;
                param.IsAllLoaded = false;
                param.Path = Name;
                OnResLoaded(param);
            }
        }

        protected string mLastName = string.Empty;
    }
}
