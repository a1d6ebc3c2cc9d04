using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 摄像机跟随的目标（CamCtrlSystem.setCamTarget）
    /// </summary>
    public interface ICamTarget
    {
        Vector3 GetPos();
        Vector3 GetDir();
        /// <summary>
        /// 上一帧的位置
        /// </summary>
        Vector3 GetLastPos();
        Vector3 GetVelocity();
        bool IsMoving();
        /// <summary>
        /// 是否锁定朝向（移动时摄像机不随移动方向转）
        /// </summary>
        bool LockingFace { get; }
    }
}
