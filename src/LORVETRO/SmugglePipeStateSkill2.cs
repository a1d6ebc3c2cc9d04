/*
 * Runs the pipe smuggler's repeated dash strike on top of StateDashAttack. OnMotion plays the
 * skill-4 opening animation and OnStart resets the strike counter. Each NextState call re-aims at
 * the target, replays the skill-2 dash animation and counts the strike. The first strike is
 * followed by a 0.3 s animation pause, and the fifth call sends the character to idle.
 * EnableCombat(true) performs the dash toward the target's front and plays its sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class SmugglePipeStateSkill2 : StateDashAttack
    {
        /// <summary>
        /// Number of NextState calls in this use of the skill; reset to 0 in OnStart.
        /// </summary>
        private int attackCount;

        public SmugglePipeStateSkill2(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            attackCount = 0;
        }

        public override void NextState()
        {
            FaceAttackTarget();
            // Recomputed every round, so each dash aims at where the target is now.
            attackAngle = roleCharacter.GetTargetAngle();
            DashAttackMotion();
            attackCount++;
            // Trace: call 1 pauses, calls 2–4 continue straight on, and call 5 goes idle. The dash
            // animation is started even on call 5 before Idle runs.
            if (attackCount == 1)
            {
                // 第一次不能马上开始下一次攻击
                roleCharacter.StartCoroutine(FirstAttackEnd());
            }
            else if (attackCount >= 5)
            {
                Idle();
            }
        }

        public override void EnableCombat(bool flag)
        {
            // Disabling combat does nothing and the base EnableCombat is not called.
            if (flag)
            {
                DashToTargetFront();
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.Smuggle_2_1, 1, false, EAudioType.音效);
            }
        }

        private IEnumerator FirstAttackEnd()
        {
            // Freezes the dash animation for 0.3 s of time-stop-aware waiting, then resumes it.
            roleCharacter.roleAnima2D.PauseMotion();
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.3f);
            roleCharacter.roleAnima2D.ResumeMotion();
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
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

        protected override void DashAttackMotion()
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
    }
}
