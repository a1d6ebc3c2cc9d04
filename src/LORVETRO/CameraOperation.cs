/*
 * Carries the serializable camera settings of one event step and forwards them to the camera
 * manager, the map manager, the global FTConfig or the UI service. The methods here never read
 * eCameraOperation; each one reads only its own subset of fields. MovePosition and MoveTime feed
 * the three move methods, onOff and characterId drive binding, and Effect hands the whole object
 * to the camera manager when switching an effect on.
 */
using System;
using UnityEngine;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 摄像机操作
    /// </summary>
    [Serializable]
    public class CameraOperation : DefaultOperation
    {
        /// <summary>
        /// 相机目标位置
        /// </summary>
        public SVector3 MovePosition;
        /// <summary>
        /// 移动时间
        /// </summary>
        public float MoveTime;
        /// <summary>
        /// 执行转场时候，是否隐藏loading转场动画
        /// </summary>
        public bool hideLoading;

        /// <summary>
        /// Defaults to 移动到位置 when the serialized data sets nothing else.
        /// </summary>
        public ECameraOperation eCameraOperation = ECameraOperation.移动到位置;

        /// <summary>
        /// 淡入淡出
        /// </summary>
        public MotionMask fadeAction = MotionMask.淡出;
        /// <summary>
        /// 目标类型
        /// </summary>
        public ECharacterType characterType;
        /// <summary>
        /// 目标角色Id
        /// </summary>
        public int characterId;
        /// <summary>
        /// 开启关闭
        /// </summary>
        public EOnOff onOff;

        /// <summary>
        /// 效果
        /// </summary>
        public ECameraEffect cameraEffect;

        /// <summary>
        /// 大雨量
        /// </summary>
        public float rainIntensity;
        /// <summary>
        /// 下雨速度
        /// </summary>
        public float rainSpeed = 0.23f;
        /// <summary>
        /// 左边
        /// </summary>
        public float fadeLeft;
        /// <summary>
        /// 右边
        /// </summary>
        public float fadeRight;

        public float cameraSizeOffset;

        public CameraOperation()
        {
        }

        public CameraOperation(BaseEvent d)
            : base(d)
        {
        }

        /// <summary>
        /// 移动到指定的距离
        /// </summary>
        public void MoveByDistance()
        {
            GameFacade.GetCameraMgr().MoveByDistance(MovePosition.V3, MoveTime);
        }

        /// <summary>
        /// 移动到指定的速度
        /// </summary>
        public void MoveBySpeed()
        {
            // Receives exactly the same MovePosition and MoveTime as MoveByDistance; whatever
            // MoveTime means here, duration or speed, is decided by which camera manager method is
            // called.
            GameFacade.GetCameraMgr().MoveBySpeed(MovePosition.V3, MoveTime);
        }

        /// <summary>
        /// 移动目标
        /// </summary>
        public void MoveByTarget()
        {
            GameFacade.GetCameraMgr().MoveByTarget(MovePosition.V3, MoveTime);
        }

        /// <summary>
        /// 移动到角色
        /// </summary>
        public void MoveToCharacter()
        {
          
            // The FoundRole result is dereferenced in a chain, so if it returns null for this
            // characterId the move throws instead of being skipped.
            Vector3 temp = GameFacade.GetMapMgr().FoundRole(characterId).gameObject.transform.position;
            // Z is zeroed so the target keeps only the role's x and y.
            temp.z = 0;
            GameFacade.GetCameraMgr().MoveByTarget(temp, MoveTime);
        }

        /// <summary>
        /// 镜头绑定
        /// </summary>
        public void Bind()
        {
            // Any onOff value other than the two cases below does nothing.
            switch (onOff)
            {
                case LORVETRO.EOnOff.开启:
                    GameFacade.GetCameraMgr().SetBind(characterId);
                    break;
                case LORVETRO.EOnOff.关闭:
                    GameFacade.GetCameraMgr().SetUnBind();
                    break;
            }
        }

        public void SetCameraSize()
        {
            // The global offset is written before ResetCameraRange, which takes no arguments, so
            // the reset runs after the new value is in place; the value stays in FTConfig after
            // this operation ends.
            FTConfig.cameraSizeOffset = cameraSizeOffset;
            GameFacade.GetCameraMgr().ResetCameraRange();
        }

        /// <summary>
        /// 效果处理
        /// </summary>
        public void Effect()
        {
            switch (onOff)
            {
                case LORVETRO.EOnOff.开启:
                    // Opening passes the whole operation, so the manager receives cameraEffect
                    // together with rainIntensity, rainSpeed, fadeLeft and fadeRight; closing
                    // passes only the effect kind.
                    GameFacade.GetCameraMgr().OpenEffect(this);
                    break;
                case LORVETRO.EOnOff.关闭:

                    GameFacade.GetCameraMgr().CloseEffect(cameraEffect);

                    break;
            }
        }



        public void Fade()
        {
            // Only fadeAction (default 淡出) and hideLoading are used; no camera manager call is
            // involved.
            UIService.Instance.ShowFade(fadeAction, hideLoading);
        }

    }
}
