using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 伏野刀的信息
    /// </summary>
    public class FuYeKnifeInfo
    {
        /// <summary>
        /// 伏野刀的类型
        /// </summary>
        public EFuYeKnifeType knifeType;

        /// <summary>
        /// 伏野刀技能
        /// </summary>
        public PlayerSkill skillData;

        public Enemy enemy;

        /// <summary>
        /// 射击角度
        /// </summary>
        public float shootingAngle;

        /// <summary>
        /// 初始位置
        /// </summary>
        public Vector3 posStart;

        /// <summary>
        /// Only the knife type is set here; the other fields keep their defaults (null, 0, zero
        /// vector) until the caller assigns them.
        /// </summary>
        public FuYeKnifeInfo(EFuYeKnifeType knifeType)
        {
            this.knifeType = knifeType;
        }
    }
}
