/*
 * 雪月花 attack: a dash from SwordmanStateLong repeated up to three times. Each time the dash would
 * end, NextState picks a new attack target by distance and re-aims attackAngle at it. After a
 * two-frame idle pause it replays the wind-up motion. After the third dash, or when no target is
 * found, it falls back to the base follow-up.
 */
using Stars;
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 雪月花攻击状态
    /// </summary>
    public class SwordmanStateXueYueHua : SwordmanStateLong
    {
        /// <summary>
        /// Number of dashes finished in this activation; it is reset to 0 on start.
        /// </summary>
        private int motionCount;

        public SwordmanStateXueYueHua(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            motionCount = 0;
        }

        public override void NextState()
        {
            motionCount++;
            // After the first and second dashes the count is 1 and 2, so the attack repeats; the
            // third dash brings it to 3 and ends the chain.
            if (motionCount < 3)
            {
                RoleCharacter target = ((Enemy)roleCharacter).GetATKTargetByDistance(true);
                if (target != null)
                {
                    roleCharacter.ChangeATKTarget(target, false, true);
                    // Re-aimed after the target change, so the next dash and its box casts use the
                    // new direction.
                    attackAngle = roleCharacter.GetTargetAngle();
                    roleCharacter.StartCoroutine(NextAttack());
                }
                else
                {
                    base.NextState();
                }
            }
            else
            {
                base.NextState();
            }
        }

        IEnumerator NextAttack()
        {
            roleCharacter.PlayMotion(EMotion.斜下闲置);
            // Waits 2/FrameRate seconds; for example, a FrameRate of 60 gives about 0.033 s.
            yield return TimerService.Instance.WaitWithTimeStop(2 * 1f / FTConfig.FrameRate);
            OnMotion();
        }
    }
}
