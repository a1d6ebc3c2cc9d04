/*
 * Arrow fired by an enemy skill, which supplies its lifetime and speed. It flies straight at
 * shootingAngle. On hitting a player it adds the 裂伤 buff credited to the attacker, applies the hit
 * and disappears. Item colliders are passed through, while Map and Stair colliders stop it, unlike
 * in the base class.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 剑使箭
    /// </summary>
    public class SwordManArrow : PropCharacter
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
            transform.localEulerAngles = new Vector3(0, 0, shootingAngle);

            //移动角度
            angleSpeed = Quaternion.Euler(0, 0, shootingAngle) * Vector3.right * enemySkill.propSpeed;
            // angleSpeed also restores this velocity after a time stop.
            propRigidbody.velocity = angleSpeed;
        }

        public override void DifferentCamp(Character character)
        {
            // The cast to Player assumes a player id always belongs to a Player instance.
            // Non-player contacts leave the arrow flying.
            if (FTHelper.IsPlayer(character.CharacterId))
            {
                ((Player)character).AddBuff(EBuff.裂伤, targetBeAttackParam.attacker);
                character.BeATK(targetBeAttackParam);
                base.DifferentCamp(character);
            }
        }

        public override void Other(string tag, Transform obj)
        {
            //不会和神机道具相碰
            if (tag != "Item")
            {
                gameObject.SetActive(false);
            }
        }
    }
}
