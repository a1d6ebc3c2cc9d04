/*
 * Drives a poison spike projectile that flies in a straight line at a given angle and destroys
 * itself after its lifetime. On contact with a player it applies the 中毒 buff and then runs the
 * base contact handling.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 钻牙
    /// </summary>
    public class BurrowSting : PropCharacter
    {

        #region 生命周期
        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
        }
        protected override void OnAwake()
        {
            base.OnAwake();
            // autoDestroy is set so the spike removes itself instead of being kept for reuse.
            shadowScale = 0.6f;
            autoDestroy = true;
        }
        #endregion

        #region 发射
        /// <summary>
        /// The angle is in degrees around the Z axis and is used both for the sprite's rotation and
        /// for the physics velocity.
        /// </summary>
        public void Shooting(float shootingAngle, EnemySkill enemySkill, BeAttackParam _beAttackParam)
        {
            liveTime = enemySkill.stayTime;
            targetBeAttackParam = _beAttackParam;
            transform.localEulerAngles = new Vector3(0, 0, shootingAngle);
            // Rotates the +X unit vector by the angle and scales it by propSpeed; for example, 90°
            // with speed 5 gives (0,5,0).
            angleSpeed = Quaternion.Euler(0, 0, shootingAngle) * Vector3.right * enemySkill.propSpeed;
            propRigidbody.velocity = angleSpeed;
        }
        #endregion

        #region 撞击角色
        public override void DifferentCamp(Character character)
        {
            // Only characters whose id counts as a player are poisoned, and only they reach the
            // base contact handling.
            if (FTHelper.IsPlayer(character.CharacterId))
            {
                ((Player)character).AddBuff(EBuff.中毒, targetBeAttackParam.attacker);
                base.DifferentCamp(character);
            }
        }

        #endregion
    }
}
