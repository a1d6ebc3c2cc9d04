/*
 * Sword wave that flies in a straight line at the given angle and hides itself after liveTime
 * seconds. It damages only characters whose id is an enemy id and passes through other
 * different-camp characters. It keeps the base anima2D model path and roleTag.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 悉迪剑气
    /// </summary>
    public class SidQiJian : PropCharacter
    {
        protected override void OnAwake()
        {
            base.OnAwake();
            autoDestroy = true;
        }

        /// <summary>
        /// 发射
        /// </summary>
        /// <param name="shootingAngle">朝向</param>
        public void Shooting(float shootingAngle, float liveTime, float propSpeed, BeAttackParam _beAttackParam)
        {
            // Works together with autoDestroy, set in OnAwake, to time the wave out.
            this.liveTime = liveTime;
            targetBeAttackParam = _beAttackParam;

            //显示角度
            transform.localEulerAngles = new Vector3(0, 0, shootingAngle);

            //移动角度
            angleSpeed = Quaternion.Euler(0, 0, shootingAngle) * Vector3.right * propSpeed;
            // Velocity is applied at once, with no launch delay. angleSpeed also restores it after
            // a time stop.
            propRigidbody.velocity = angleSpeed;
        }

        public override void DifferentCamp(Character character)
        {
            // A non-enemy target is still recorded in hitTargets, so it is not rechecked during
            // this activation.
            if (FTHelper.IsEnemy(character.CharacterId))
            {
                base.DifferentCamp(character);
            }
        }
    }
}
