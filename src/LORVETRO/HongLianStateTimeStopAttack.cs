/*
 * Reuses the multi-segment slash for time stop: MotionEffect does a single slash, resets the back
 * time and opens a repeat phase. In that phase OnSkill slashes and handles a hit every
 * cooldownDuration until backTime runs out, then idles.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class HongLianStateTimeStopAttack : HongLianStateJiFeng
    {
        private float attackTime;
        private bool hasAttack;

        public HongLianStateTimeStopAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // Cleared on each start so the first slash can be either effect.
            lastJiFengEffect = -1;
            attackTime = 0;
            hasAttack = false;
        }

        /// <summary>
        /// Left empty so the state does not advance on its own; OnSkill ends it.
        /// </summary>
        public override void NextState() { }

        public override void MotionEffect()
        {
            this.Attack();
            ResetBackTime();
            hasAttack = true;
        }

        private void Attack()
        {
            List<int> list = new List<int>();
            list.AddRange(new int[] { 0, 1 });
            // Dropping the last index makes consecutive slashes alternate: after 0 only 1 can
            // follow.
            if (list.Contains(lastJiFengEffect))
            {
                list.Remove(lastJiFengEffect);
            }
            int index = Random.Range(0, list.Count);
            lastJiFengEffect = list[index];
            CreateEffect(effectIdArr[lastJiFengEffect]);
        }

        public override void OnSkill()
        {
            base.OnSkill();
            if (hasAttack)
            {
                backTime -= Time.deltaTime;
                if (backTime < 0)
                {
                    backTime = 0;
                    this.Idle();
                    return;
                }

                attackTime += Time.deltaTime;
                if (attackTime > attackData.cooldownDuration)
                {
                    attackTime = 0;
                    Attack();
                    // Each repeat slash handles its own hit.
                    this.HandleHit();
                }
            }
        }
    }
}
