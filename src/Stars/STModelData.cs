/*
 * Loads a character's data block (version, scale and component list) and drives the loading of its
 * parts, skeleton first. LoadModel records the expected asset name. When the asset arrives,
 * OnLoadData checks the name, parses the bytes and starts the skeleton. OnSkeletonLoaded then
 * starts every non-skeleton part, and each reports to OnCompLoaded, which fires OnFinishedCallBack
 * once all parts count as loaded. Each early exit in OnLoadData also fires OnFinishedCallBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Stars
{
    // 角色数据块
    public class STModelData
    {
        public STModelData()
        {
          
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of T is not returned; the first match
        /// wins.
        /// </summary>
        public T GetCompData<T>() where T : STModelCompData
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                if (mListObjectComponent[i].GetType() == typeof(T))
                    return mListObjectComponent[i] as T;
            }

            return null;
        }

        internal bool HasChildExceptSkeleton()
        {
            // Counts entries only: a count above one is taken as the skeleton plus at least one
            // other part.
            return mListObjectComponent.Count > 1;
        }

        protected bool IsAllCompLoaded()
        {
            // An empty list counts as all loaded.
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (!mListObjectComponent[i].IsLoaded())
                    return false;
            }
            return true;

        }

        public bool Load(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Reader)
                return false;

            // The header is an Int32 version followed by a Single scale. The list is cleared so a
            // reload starts empty.
            mVersion = fs.Reader.ReadInt32();
            mScale = fs.Reader.ReadSingle();
            mListObjectComponent.Clear();

            return true;
        }

        private bool LoadComp<T>(UEBinaryFile fs, uint version)where T : STModelCompData
        {
            bool bRet = true;
            Type type = typeof(T);

            // The count comes first. Entries whose instance comes back null are not added. One
            // failed comp.Load makes the result false, but later entries are still read.
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                // Instances are created by full type name from T's own assembly, which requires a
                // parameterless constructor.
                T comp = type.Assembly.CreateInstance(type.FullName) as T;
                if (null != comp)
                {
                    bRet &= comp.Load(fs, version);
                    mListObjectComponent.Add(comp);
                }
            }

            return bRet;
        }

        protected bool LoadData(byte[] data)
        {
            // Strings in the stream use Encoding.Unicode (UTF-16). The file is closed on both the
            // failure and success paths.
            UEBinaryFile fs = new UEBinaryFile(System.Text.Encoding.Unicode);
            // 读取文件失败
            if (!fs.OpenRead(data))
            {
                fs.Close();
                return false;
            }

            Load(fs);
            fs.Close();

            return true;
        }

        public bool LoadModel(string name)
        {
            // Releases the current parts, then only records the name that OnLoadData will expect;
            // no load starts here.
            Release();

            _ModelName = name;
            return true;
        }

        public bool LoadModelByPath(string pathname)
        {
            Release();
            UEBinaryFile fs = new UEBinaryFile(System.Text.Encoding.Unicode);
            // 读取文件失败
            if (!fs.OpenRead(pathname))
            {
                fs.Close();
                return false;
            }

            Load(fs);
            fs.Close();
            return true;
        }

        private void OnCompLoaded(STEntityMessageParam param)
        {
            if (IsAllCompLoaded())
                SendCallBack();
        }

        private void OnLoadData(string name, object obj)
        {
            // A result whose name is empty or differs from the last LoadModel call is not parsed,
            // but the callback still fires.
            if ((string.IsNullOrEmpty(name)) || (_ModelName != name))
            {
                SendCallBack();
                return;
            }

            TextAsset textAsset = obj as TextAsset;
            if ((null == textAsset) || (null == textAsset.bytes))
            {
                SendCallBack();
                return;
            }

            if (!LoadData(textAsset.bytes))
            {
                SendCallBack();
                return;
            }

            // The skeleton loads first, and the other parts wait for its callback.
            if (mSkeleton != null)
            {
                mSkeleton.LoadModelPart(OnSkeletonLoaded);
            }
            else
            {
                SendCallBack();
            }
        }

        private void OnPreCacheSkeletonLoaded()
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                // The skeleton entry is skipped because it has already loaded.
                if (mListObjectComponent[i].ModelType != STMODEL_TYPE.SKELETON)
                    mListObjectComponent[i].LoadModelPart(OnCompLoaded);
            }
        }

        private void OnSkeletonLoaded(STEntityMessageParam param)
        {
            // With only the skeleton present, its completion goes straight to OnCompLoaded to
            // finish.
            if (!HasChildExceptSkeleton())
            {
                OnCompLoaded(param);
                return;
            }
            OnPreCacheSkeletonLoaded();
        }

        internal void Release()
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                // Each part resets its own data before the list is emptied.
                mListObjectComponent[i].ReleaseData();
            }

            mListObjectComponent.Clear();
        }

        private void SendCallBack()
        {
            if (null != OnFinishedCallBack)
                OnFinishedCallBack();
        }

        internal LOADPRIORITY LoadPriority
        {
            get;
            set;
        }

        /// <summary>
        /// Fired once all parts are loaded, and on every early exit in OnLoadData.
        /// </summary>
        internal System.Action OnFinishedCallBack
        {
            get;
            set;
        }

        internal ASSET_STAY_TYPE StayType
        {
            get;
            set;
        }

        //小骨骼
        protected UESkeletonData mSkeleton;

        // 加载的路径
        private string _ModelName = string.Empty;

        private List<STModelCompData> mListObjectComponent = new List<STModelCompData>();

        protected float mScale = 1.0f;
        // 版本
        protected int mVersion = 0;
    }
}
