/*
 * An enemy projectile fired by Shooting, which sets its live time, rotation and rigidbody
 * velocity. On contact it affects only players, adding the 瘸腿 buff from the stored attacker before
 * the base contact handling runs.
 */
using UnityEngine;

namespace LORVETRO
{
    //Boss道具
    public class GangsterArrow : PropCharacter
    {
        //属性
        protected override void SetParam()
        {
            base.SetParam();

            roleTag = FTString.Tag_Enemy; //敌人
        }

        //初始化
        protected override void OnAwake()
        {
            base.OnAwake();

            autoDestroy = true;
        }

        //发射
        public void Shooting(float shootingAngle, EnemySkill enemySkill, BeAttackParam _beAttackParam) 
        {
            liveTime = enemySkill.stayTime;
            targetBeAttackParam = _beAttackParam;
            transform.localEulerAngles = new Vector3(0, 0, shootingAngle);
            // Velocity points along shootingAngle; e.g. 90° at propSpeed 5 gives (0, 5, 0).
            angleSpeed = Quaternion.Euler(0, 0, shootingAngle) * Vector3.right * enemySkill.propSpeed;
            propRigidbody.velocity = angleSpeed;
        }

        //不同阵营
        public override void DifferentCamp(Character character)
        {
            if (FTHelper.IsPlayer(character.CharacterId))
            {
                Player targetPlayer = (Player)character;
                targetPlayer.AddBuff(EBuff.瘸腿, targetBeAttackParam.attacker, 1);
                base.DifferentCamp(character);
            }
        }
    }
}
