/*
 * A model part for a dynamic convex hull. Loading instantiates nothing: it only sets mResOK and
 * notifies the owner's entity, and IsLoaded reads that flag alone. DynCovName names the real model
 * resource and is copied by CloneData. DynCovTrans is the single transform that GetTransformByName
 * matches against. Its stream record is the base user ID and nothing more.
 */
using UnityEngine;

namespace Stars
{
    /// <summary>
    /// 动态凸包
    /// </summary>
    [STDisplayNameAttribute("动态凸包")]
    [STModelTypeNameAttributeAttribute(STMODEL_TYPE.DYNCOV)]
    public class STModelDynCov : STModelComponent
    {
        public STModelDynCov()
            : base(STMODEL_TYPE.DYNCOV)
        {
            this.DynCovName = string.Empty;
        }

        internal override bool CloneData(STModelComponent comp)
        {
            // The base copies the name and user ID first, so a source that is not an STModelDynCov
            // returns false after those are already copied.
            if (!base.CloneData(comp))
            {
                return false;
            }

            STModelDynCov dynCov = comp as STModelDynCov;
            if (null == dynCov)
            {
                return false;
            }

            this.DynCovName = dynCov.DynCovName;
            return true;
        }

        public override void DestoryObject()
        {
            base.DestoryObject();
            // Also clears mResOK through UnLoadConvex.
            UnLoadConvex();
        }

        /// <summary>
        /// 通过骨骼名称获取匹配的Transform对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Transform GetTransformByName(string name)
        {
            // An exact, case-sensitive match against the one stored transform; any other name
            // gives null.
            if ((null != this.DynCovTrans) && this.DynCovTrans.name.Equals(name))
            {
                return this.DynCovTrans;
            }

            return null;
        }

        public override bool IsLoaded()
        {
            // No instance is needed, unlike the base check.
            return mResOK;
        }

        public override bool Load()
        {
            LoadConvex();
            return true;
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;
            return true;
        }

        public bool LoadConvex()
        {
            // Clears mResOK, sets it again, and notifies the entity before checking DynCovName. An
            // empty name therefore still reports loaded, then logs an error and returns false.
            UnLoadConvex();

            mResOK = true;
            if (Model.Entity != null)
            {
                Model.Entity.SendModelLoaded(ModelType, Name, OnResLoaded, string.Empty, true);
            }
            if (!string.IsNullOrEmpty(DynCovName))
            {
                return true;
            }
            STLog.LogError("DynCovName 为空！", LoggerFile.LF_DEFAULT);
            return false;
        }
        internal override bool LoadModelPart(System.Action<STEntityMessageParam> OnLoaded, string name = "")
        {
            // The base resets the state and registers OnLoaded; Load then runs LoadConvex and
            // always returns true.
            base.LoadModelPart(OnLoaded, name);
            return Load();
        }
        private void OnLoadConvex(string name, object obj)
        {
        }

        private void OnReleaseConvex(string name, object obj)
        {
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;
            return true;
        }

        /// <summary>
        /// 设置变换矩阵
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="id"></param>
        public void SetTransform(Matrix4x4 mat, uint id)
        {
        }

        public void UnLoadConvex()
        {
            mResOK = false;
        }

        /// <summary>
        /// 读取的真实模型的资源名称
        /// </summary>
        public string DynCovName
        {
            get;
            set;
        }

        internal Transform DynCovTrans
        {
            get;
            set;
        }

        /// <summary>
        /// Assigns directly, bypassing CheckName, so names containing fbx are stored as given.
        /// </summary>
        public override string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }
    }

}
