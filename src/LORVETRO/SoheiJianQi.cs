/*
 * Sword wave launched by an enemy skill, which supplies its lifetime and speed. It moves along
 * shootingAngle while its visual is turned an extra 180°, and damages only player characters. An
 * angle of 0, for example, moves toward +x with the model drawn at 180°.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 兄弟剑气
    /// </summary>
    public class SoheiJianQi : PropCharacter
    {
        protected override string GetModelPath()
        {
            return $"Animation\\角色\\Prop\\{CharacterName}\\model.prefab";
        }

        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            autoDestroy = true;
        }

        /// <summary>
        /// 发射
        /// </summary>
        /// <param name="shootingAngle">朝向</param>
        public void Shooting(float shootingAngle, EnemySkill enemySkill, BeAttackParam _beAttackParam)
        {
            // stayTime becomes the auto-hide lifetime, since autoDestroy is set in OnAwake.
            liveTime = enemySkill.stayTime;
            targetBeAttackParam = _beAttackParam;

            //显示角度
            transform.localEulerAngles = new Vector3(0, 0, shootingAngle + 180);

            //移动角度
            angleSpeed = Quaternion.Euler(0, 0, shootingAngle) * Vector3.right * enemySkill.propSpeed;
            // angleSpeed also restores this velocity after a time stop.
            propRigidbody.velocity = angleSpeed;
        }

        public override void DifferentCamp(Character character)
        {
            // Non-player contacts of another camp are ignored; the wave continues and does not
            // hide.
            if (FTHelper.IsPlayer(character.CharacterId))
            {
                base.DifferentCamp(character);
            }
        }
    }
}
