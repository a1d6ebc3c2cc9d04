/*
 * Wraps a model's GameObject and keeps a cached copy of position, direction, parent, visibility
 * and layer so these can be set before the object exists. Each setter writes the cache and, when
 * the object is present, the transform as well; SetGameObjectState copies the cache onto an object
 * assigned later. SendModelLoaded records the whole-entity load result and notifies a callback,
 * and IsLoaded needs both that result and a live object. Destroy removes the object and clears the
 * load flag and callback but keeps the cached transform values.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Stars
{
    // 实体：模型加载完成后持有模型的 GameObject（骨架对象）。
    // GameObject 出现之前，位置、朝向、父节点、显隐和层先记下，SetGameObjectState 时再套到 GameObject 上
    public class Entity
    {
        private GameObject mGameObject;
        private Vector3 mPosition = Vector3.zero;
        private Vector3 mDirection = Vector3.forward;
        private Transform mParent;
        private bool mVisible = true;
        private int mLayer;
        private bool mLoaded;

        // 整个实体加载完成（ENTITY 消息）的回调
        public Action<STEntityMessageParam> OnLoadResource;

        public GameObject GameObject
        {
            get { return mGameObject; }
            set { mGameObject = value; }
        }

        public Transform transform
        {
            get { return null == mGameObject ? null : mGameObject.transform; }
        }

        // 模型文件名
        public string FileName
        {
            get;
            set;
        }

        public Vector3 Position
        {
            // Reads the live transform once an object exists, so movement applied directly to the
            // transform shows here, but the cache only holds the last value set through this
            // property, and SetGameObjectState reapplies that value.
            get { return null == mGameObject ? mPosition : mGameObject.transform.position; }
            set
            {
                mPosition = value;
                if (null != mGameObject)
                {
                    mGameObject.transform.position = value;
                }
            }
        }

        // 朝向（前方向量）
        public Vector3 Direction
        {
            get { return null == mGameObject ? mDirection : mGameObject.transform.forward; }
            set
            {
                // A zero vector is ignored because Quaternion.LookRotation needs a nonzero
                // direction; this also keeps mDirection nonzero for the LookRotation call in
                // SetGameObjectState.
                if (value == Vector3.zero)
                {
                    return;
                }
                mDirection = value;
                if (null != mGameObject)
                {
                    mGameObject.transform.rotation = Quaternion.LookRotation(value);
                }
            }
        }

        // 实体的本地缩放；挂到别的模型上后用它恢复
        public Vector3 Scale
        {
            // Setting Scale does not touch the object; it takes effect only through
            // SetGameObjectState or ResetEntityScale.
            get;
            set;
        } = Vector3.one;

        public Transform Parent
        {
            get { return mParent; }
            set
            {
                mParent = value;
                if (null != mGameObject)
                {
                    mGameObject.transform.parent = value;
                }
            }
        }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                if (null != mGameObject)
                {
                    mGameObject.SetActive(value);
                }
            }
        }

        public int Layer
        {
            get { return mLayer; }
        }

        // 头顶名字是否跟随模型
        public bool UpdateHeadName
        {
            get;
            set;
        }

        public bool IsLoaded()
        {
            return mLoaded && null != mGameObject;
        }

        // 把记下的状态套到 GameObject 上
        public void SetGameObjectState()
        {
            if (null == mGameObject)
            {
                return;
            }
            Transform trans = mGameObject.transform;
            if (null != mParent)
            {
                // A null cached parent leaves any parent the object already has.
                trans.parent = mParent;
            }
            trans.position = mPosition;
            trans.rotation = Quaternion.LookRotation(mDirection);
            trans.localScale = Scale;
            // The layer is applied recursively to every child, the same way SetRenderLayer applies
            // it.
            STGameObjectUtil.SetLayer(mGameObject, mLayer, false);
            mGameObject.SetActive(mVisible);
        }

        // 部件（或整个实体）加载完成：ENTITY 时记下是否加载成功，再通知回调。hanger 为挂件消息带的挂件名
        public void SendModelLoaded(STMODEL_TYPE type, string path, Action<STEntityMessageParam> callback, string hanger, bool succeeded)
        {
            // Only an ENTITY message updates mLoaded; part messages notify the callback without
            // changing IsLoaded, and a failed ENTITY message makes IsLoaded false even with an
            // object assigned.
            bool all = type == STMODEL_TYPE.ENTITY;
            if (all)
            {
                mLoaded = succeeded;
            }
            if (!succeeded)
            {
                STLog.LogError("entity load failed: " + type + " " + path, LoggerFile.LF_DEFAULT);
            }
            if (null == callback)
            {
                return;
            }
            STEntityMessageParam param = new STEntityMessageParam();
            param.LoadType = type;
            param.Path = path;
            param.IsAllLoaded = all;
            callback(param);
        }

        public void SendModelLoaded(STMODEL_TYPE type, string path, STEntityLoadedDelegate callback, string hanger, bool succeeded)
        {
            // A null delegate stays null, so the other overload records mLoaded and any failure
            // log and then returns without a callback.
            SendModelLoaded(type, path, null == callback ? null : new Action<STEntityMessageParam>(callback), hanger, succeeded);
        }

        // 设置渲染层（实体的整个层级）；excepthang 为不参与的模型挂件名，实体自己的层级里没有挂件之分
        public void SetRenderLayer(int layer, string excepthang = "")
        {
            mLayer = layer;
            STGameObjectUtil.SetLayer(mGameObject, layer, false);
        }

        // 挂接后恢复实体自己的缩放
        public void ResetEntityScale()
        {
            if (null != mGameObject)
            {
                mGameObject.transform.localScale = Scale;
            }
        }

        // 停止进行中的材质变化。实体没有开始材质变化的接口，也就没有要停的
        public void StopAllMaterialChanges()
        {
        }

        public void Destroy()
        {
            if (null != mGameObject)
            {
                // Object.Destroy removes the object at the end of the frame; the reference is
                // dropped at once so IsLoaded turns false immediately.
                Object.Destroy(mGameObject);
                mGameObject = null;
            }
            mParent = null;
            mLoaded = false;
            OnLoadResource = null;
        }
    }
}
