/*
 * Performs a three-strike spike. The opening motion may begin with a dash to 0.8 units from the
 * target. Each of the first two NextState calls re-aims at the target and plays the next strike
 * motion. The phase counter picks the step and rises on every NextState call, so only the third
 * call reaches base.NextState. OnSkill applies the dash velocity that MotionMove computed while
 * the skill timer is within one frame period.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorSpearStateSpike : GovernorSpearStateCombat
    {
        /// <summary>
        /// Strike index: 0 and 1 chain to the second and third motions, and 2 ends through the base
        /// class. It is reset in OnStart.
        /// </summary>
        private int phase;
        private float moveTime;
        private Vector3 angleMove;

        public GovernorSpearStateSpike(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // Fixed when the state is constructed, so a later change to FTConfig.FrameRate does
            // not reach this state.
            moveTime = 1f / FTConfig.FrameRate;
        }

        public override void NextState()
        {
            switch (phase)
            {
                case 0:
                    FaceAttackTarget();
                    // Facing and attackAngle are refreshed before each follow-up strike, so it
                    // follows a target that has moved.
                    attackAngle = governor.GetTargetAngle();
                    SecondMotion();
                    break;

                case 1:
                    FaceAttackTarget();
                    attackAngle = governor.GetTargetAngle();
                    ThirdMotion();
                    break;

                case 2:
                    base.NextState();
                    break;
            }

            // Incremented after the switch, so values above 2 match no case.
            phase++;
        }

        public override void OnStart()
        {
            base.OnStart();
            phase = 0;
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(559, 1, false, EAudioType.音效, 0);
        }

        public override void MotionMove()
        {
            var targetPos = governor.GetTargetPos().Value;
            var startPos = governor.transform.position;
            var dis = Vector3.Distance(startPos, targetPos);
            var disMin = 0.8f;
            // There is no dash when the governor is already within 0.8 units; in that case
            // angleMove and combat are left untouched here. Example: a target 3 units away gives
            // an aimPos 0.8 short of it, a 2.2-unit dash covered in moveTime.
            if (dis > disMin)
            {
                var dir = (startPos - targetPos).normalized;
                var aimPos = targetPos + dir * disMin;
                angleMove = (aimPos - startPos) / moveTime;
                EnableCombat(true);
            }
        }

        public override void OnMotion()
        {
            var motion = EMotion.None;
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

        private void SecondMotion()
        {
            var motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能4;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        private void ThirdMotion()
        {
            var motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能5;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能5;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void OnSkill()
        {
            base.OnSkill();

            // The dash lasts while skillTimeCount is within moveTime. A step is dropped when
            // FTGraphic.CheckMapRangeBlock reports it blocked.
            if (skillTimeCount <= moveTime)
            {
                var startPos = roleCharacter.transform.position;
                var posNow = startPos + angleMove * Time.deltaTime;
                if (!FTGraphic.CheckMapRangeBlock(roleCharacter, startPos, posNow))
                {
                    roleCharacter.transform.position = posNow;
                }
            }
        }
    }
}
