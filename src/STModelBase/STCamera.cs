/*
 * Wraps the scene's main camera, creating a persistent one tagged MainCamera when none is found.
 * It keeps the half width and half height of the near view plane current by recomputing them at
 * construction, on camera replacement and on every Tick.
 */
using UnityEngine;

namespace Stars
{
    // 主相机的封装：没有主相机时建一个（带 Animation，供相机动画播放），每帧更新近裁剪面的半宽半高
    public class STCamera
    {
        private Camera mCamera;

        // 相对实体播放相机动画的对象
        private GameObject mEntityRelativeObj;

        // 近裁剪面的半宽、半高（世界单位）
        public float halfPlaneWidth;
        public float halfPlaneHeight;

        public STCamera()
        {
            mCamera = Camera.main;
            if (null == mCamera)
            {
                GameObject go = new GameObject("Main Camera");
                // The tag lets Camera.main find this object on later lookups, and
                // DontDestroyOnLoad keeps it through scene loads.
                go.tag = "MainCamera";
                mCamera = go.AddComponent<Camera>();
                go.AddComponent<Animation>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            UpdateHalfPlane();
        }

        public Camera Camera
        {
            get { return mCamera; }
            set
            {
                mCamera = value;
                UpdateHalfPlane();
            }
        }

        public GameObject CameraMain
        {
            get { return null == mCamera ? null : mCamera.gameObject; }
        }

        public void Enabled(bool isEnable)
        {
            if (null != mCamera)
            {
                mCamera.enabled = isEnable;
            }
        }

        // 相对实体播放相机动画的对象：动画驱动它的位置和朝向，CamAnimPlay 再按实体的位置和朝向换算成相机的
        public GameObject GetEntityRelativeObj()
        {
            if (null == mEntityRelativeObj)
            {
                mEntityRelativeObj = new GameObject("CamEntityRelative");
                mEntityRelativeObj.AddComponent<Animation>();
                UnityEngine.Object.DontDestroyOnLoad(mEntityRelativeObj);
            }
            return mEntityRelativeObj;
        }

        // deltime 为毫秒
        public void Tick(uint deltime)
        {
            UpdateHalfPlane();
        }

        private void UpdateHalfPlane()
        {
            if (null == mCamera)
            {
                // A null camera, including one assigned through the setter, leaves the previous
                // half-plane values unchanged.
                return;
            }
            if (mCamera.orthographic)
            {
                halfPlaneHeight = mCamera.orthographicSize;
            }
            else
            {
                // Perspective case: near 0.3 and field of view 60 give 0.3 × tan 30° ≈ 0.173, and
                // an aspect of 16:9 then gives a half width of about 0.308.
                halfPlaneHeight = mCamera.nearClipPlane * Mathf.Tan(mCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            }
            halfPlaneWidth = halfPlaneHeight * mCamera.aspect;
        }
    }
}
