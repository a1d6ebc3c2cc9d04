/*
 * Runs the hero's sword-wave attack. OnStart clears chargeFinished, turns toward the target and
 * broadcasts the cooldown as the "CV_SID_CD_QIJIAN" notification. HandleHit launches the pooled
 * AttackQiJian object from the assistant point along attackAngle, with damage taken from the
 * hero's attack value.
 */
using LORVETRO;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 气剑
    /// </summary> 
    public class SidStateQiJian : HeroStateCombat
    {
        /// <summary>
        /// Cleared on every OnStart and set only through SetChargeFinished.
        /// </summary>
        public bool chargeFinished = false;

        public SidStateQiJian(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        protected override void SetAttackData()
        {
            weaponItemId = 13;
            base.SetAttackData();
        }

        public override void OnStart()
        {
            base.OnStart();
            chargeFinished = false;
            FaceTarget(true);

            // The notification carries attackData.cooldownDuration as its body.
            Stars.Game.Get().SendNotification(
                "CV_SID_CD_QIJIAN", attackData.cooldownDuration, null);
        }

        public void SetChargeFinished()
        {
            chargeFinished = true;
        }

        public override bool HandleHit()
        {
            GameObject go = GoCacheService.Instance.AttackQiJian;
            go.SetActive(true);
            go.transform.position = roleCharacter.roleAnima2D.GetAssistantPosition();
            // Gets the SidQiJian component from the pooled object, adding one if it is missing.
            SidQiJian qjItem = go.transform.GetOrAddComponent<SidQiJian>();
            // Damage is the hero's attack value scaled by the skill buff, then rounded down. For
            // example, an attack value of 37 with a buff of 0.5 gives floor(55.5) = 55.
            int dmgV = Mathf.FloorToInt(hero.GetAttackValue() * (1 + attackData.attackBuff));
            BeAttackParam param = new BeAttackParam(roleCharacter, dmgV,
                attackData.beAttackedMove);
            // Travel time, speed and the damage parameters come from attackData.
            qjItem.Shooting(attackAngle, attackData.stayTime, attackData.propSpeed, param);
            return false;
        }

        /// <summary>
        /// The diagonals share the 上 or 下 clip, and left and right share 横. A direction outside the
        /// eight cases plays nothing.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.攻击_气剑_上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.攻击_气剑_下;
                    break;
                case EDirection.向上:
                    motion = EMotion.攻击_气剑;
                    break;
                case EDirection.向下:
                    motion = EMotion.攻击_气剑_下_1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.攻击_气剑_横;
                    break;
            }
            if(motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
