/*
 * Three-phase gun skill for the governor guard, built on EnemyStateSkill1. shootingState goes from
 * None to 出枪 when OnMotion plays the draw clip. The first NextState then shows the aim clip and
 * indicator line and sets 瞄准. MyUpdate sets 击发 once the aim time is spent and the fire clip plays.
 * HandleHit fires the cached ShootingBullet at the attack target, and any NextState outside 出枪
 * falls through to the base class.
 */
using UnityEngine;
using Stars;
namespace LORVETRO
{
    public class GovernorGuardStateSkill1 : EnemyStateSkill1
    {
        /// <summary>
        /// NextState and MyUpdate branch on this phase, so OnStart resets it to None.
        /// </summary>
        private EShootingState shootingState;
        /// <summary>
        /// Seconds spent aiming; time is not added while time is stopped.
        /// </summary>
        private float aimTime;

        public GovernorGuardStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            shootingState = EShootingState.None;
            aimTime = 0;
            // base.OnStart plays its own sound only for three enemy ids; this draw sound plays on
            // every start.
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.总督卫士7_技能1出枪音效);
        }

        public override void NextState()
        {
            // Only the first NextState after the draw clip is intercepted; switching to 瞄准 lets
            // later calls reach base.NextState.
            if (shootingState == EShootingState.出枪)
            {
                AimMotion();
                ShowIndicatorLine(new Color(255 / 255f, 100 / 255f, 0, 1));
                shootingState = EShootingState.瞄准;
            }
            else
            {
                base.NextState();
            }
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
                // Set only when a clip played; a non-diagonal facing leaves None, so NextState
                // goes straight to the base.
                shootingState = EShootingState.出枪;
            }
        }

        private void AimMotion()
        {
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

        private void ShootingMotion()
        {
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
                // With a non-diagonal facing no clip plays and the phase stays 瞄准, so MyUpdate
                // retries the fire clip every frame.
                shootingState = EShootingState.击发;
            }
        }

        public override bool HandleHit()
        {
            // The aim line is removed before the shot leaves.
            ClearIndicatorLine();

            var enemySkill = (EnemySkill)attackData;

            GameObject go = GoCacheService.Instance.ShootingBullet;
            go.SetActive(true);
            Vector3 startPos = roleCharacter.roleAnima2D.GetAssistantPosition();
            go.transform.position = startPos;
            // The angle is recomputed from the live target centre at the moment of the hit, not
            // taken from the aim phase.
            Vector3 targetPos = roleCharacter.ATKTarget.GetCenterPos();
            var angle = FTGraphic.LineToStartXAngle(startPos, targetPos);

            AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
            // Harm comes from CalculateHarm with the skill's buff and knock-back values. HandleHit
            // returns false without calling base.HandleHit.
            BeAttackParam beAttackParam = roleCharacter.CalculateHarm(attackParam);
            go.GetComponent<ShootingBullet>().Shooting(angle, attackData.propSpeed, attackData.stayTime, beAttackParam);
            return false;
        }

        public override void MyUpdate()
        {
            base.MyUpdate();

            if (shootingState == EShootingState.瞄准)
            {
                if (FTConfig.stopTimeFlag)
                {
                    return;
                }
                // With attackData.aimTime 1.5 at 60 fps, about 91 frames pass before aimTime
                // exceeds it. Until then the line and the aim clip are refreshed each frame to
                // follow the target.
                aimTime += Time.deltaTime;
                if (aimTime > attackData.aimTime)
                {
                    ShootingMotion();
                }
                else
                {
                    TargetIndicatorLine();
                    AimMotion();
                }
            }
        }
    }
}
