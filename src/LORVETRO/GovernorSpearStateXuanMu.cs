/*
 * Scatters single thunder balls from the spear governor. MotionEffect and HandleHit both fire one
 * ball from the governor's centre at a random angle, so every motion effect and every hit event
 * adds a ball. OnStart adds sound clip 558, and OnMotion picks EMotion.斜上技能2 or 斜下技能2 by
 * direction.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorSpearStateXuanMu : GovernorSpearStateCombat
    {
        public GovernorSpearStateXuanMu(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(558, 1, false, EAudioType.音效, 0);
        }

        public override void MotionEffect()
        {
            Shooting();
        }

        public override bool HandleHit()
        {
            Shooting();
            return base.HandleHit();
        }

        private void Shooting()
        {
            // Harm is recalculated for each ball here, whereas ShootingMultipleBall shares one
            // value across a volley.
            var rolePos = governor.GetCenterPos();
            var attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
            var beAttackParam = governor.CalculateHarm(attackParam);
            // This is the integer overload of Random.Range, and its upper bound is exclusive. The
            // angle is therefore a whole number from 0 to 359.
            var trackAngle = UnityEngine.Random.Range(0, 360);

            ShootingSingleBall(trackAngle, rolePos, beAttackParam);
        }

        public override void OnMotion()
        {
            var motion = EMotion.None;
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
