/*
 * Spider skill-2 state built on the enemy shooting state. It tints the attack indicator and starts
 * a shot at angle 0 on the hit event, with a sound. It uses the skill-3 motion for the wind-up and
 * the skill-2 motion for the shot. PropShooting builds the projectile: it activates the cached
 * spider ball at the assistant point and launches it toward the current attack target's centre at
 * the skill's prop speed.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蜘蛛技能2状态
    /// </summary>
    public class SpiderStateSkill2 : EnemyStateShooting
    {
        public SpiderStateSkill2(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // Indicator colour given as RGBA fractions in the 0 to 1 range.
            indicatorColor = new Color(0.3647059f, 0.14509803921568628f, 0.33725490196078434f, 1f);
        }

        public override bool HandleHit()
        {
            Shooting(0f);
            AudioSystem.Get().PlayClipByVolumePercent(590u, 1.0f);
            return false;
        }

        protected override void PropShooting(float shootingAngle)
        {
            // attackData must be an EnemySkill, since the cast throws otherwise.
            EnemySkill skillConfig = (EnemySkill)attackData;
            GameObject ballGo = GoCacheService.Instance.SpiderBall;
            ballGo.SetActive(true);
            ballGo.transform.position = roleCharacter.roleAnima2D.GetAssistantPosition();
            // The attack target must be a RoleCharacter for this cast to succeed.
            RoleCharacter mTarget = (RoleCharacter)roleCharacter.ATKTarget;
            SpiderBall spiderBall = ballGo.transform.GetOrAddComponent<SpiderBall>();
            spiderBall.Shooting(mTarget.GetCenterPos(), shootingAngle, skillConfig.propSpeed);
        }

        // 动作控制
        public override void OnMotion()
        {
            // Wind-up motion, distinct from the skill-2 motion used in ShootingMotion.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        /// <summary>
        /// 射击动作
        /// </summary>
        protected override void ShootingMotion()
        {
            // Motion played for the shot itself; only diagonal directions select one.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
