/*
 * Runs Sega's claw dash. OnStart measures how far Sega can pass along attackAngle within
 * attackRangeA and turns that distance into a velocity covering it in moveTime. It goes straight
 * to idle if the distance is under 0.1. OnSkill then moves Sega each frame during that window,
 * hitting characters along each step at most once per dash. The collider is switched to trigger
 * mode for the state's lifetime. NextState chains into 冲刺攻击 in the second period and returns to
 * idle otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
    public class SegaStateClaw : SegaStateCombat
    {
        private float dashDistance;
        private Vector3 angleMove;
        /// <summary>
        /// Dash duration of two frames at FTConfig.FrameRate; at 60 that is about 0.033 s.
        /// </summary>
        private float moveTime = 2f / FTConfig.FrameRate;
        /// <summary>
        /// CharacterIds already damaged in this dash; cleared in OnStart so one dash damages each
        /// target at most once.
        /// </summary>
        private HashSet<int> hitCharacterSet = new HashSet<int>();

        public SegaStateClaw(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void NextState()
        {
            if (sega.attackPeriod == EAttackPeriod.第二阶段)
            {
                sega.SetSequentState(ERoleState.冲刺攻击);
            }
            else
            {
                Idle();
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            hitCharacterSet.Clear();
            roleCharacter.TriggerCollider(true);
            Vector3 curPos = roleCharacter.transform.position;
            // The passable distance along attackAngle from the current position, capped by
            // attackRangeA.
            dashDistance = FTGraphic.GetDistanceThroughable(roleCharacter, curPos, attackData.attackRangeA, attackAngle);
            // A dash shorter than 0.1 is not attempted; Sega returns to idle at once.
            if (dashDistance < 0.1f)
            {
                Idle();
                return;
            }
            // Unit vector from rotating +x by attackAngle about z; for example, 90 gives straight
            // up.
            Vector3 dir = (Quaternion.Euler(0, 0, attackAngle) * Vector3.right).normalized;
            Vector3 targetPos = curPos + dir * dashDistance;
            // Constant velocity: a 3-unit dash at 60 fps (moveTime ≈ 0.0333 s) gives 90 units per
            // second.
            angleMove = (targetPos - curPos) / moveTime;
        }

        public override void OnStop()
        {
            base.OnStop();
            // Restores the collider that OnStart switched to trigger mode.
            roleCharacter.TriggerCollider(false);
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
            }
        }

        public override bool HandleHit()
        {
            // Only draws the debug chart and reports no hit; damage is dealt during OnSkill
            // instead.
            HandleChart(false);
            return false;
        }

        public override void EnableCombat(bool flag)
        {
            if (flag)
            {
                roleCharacter.HeadWord(EHeadWord.咻);
            }
            base.EnableCombat(flag);
        }

        public override void OnSkill()
        {
            base.OnSkill();
            // Movement happens only while the skill timer is within moveTime.
            if (skillTimeCount <= moveTime)
            {
                Vector3 pos = roleCharacter.transform.position;
                Vector3 target = pos + angleMove * Time.deltaTime;
                
                // If the map blocks this step, Sega neither moves nor hits anything this frame.
                if (!FTGraphic.CheckMapRangeBlock(roleCharacter, pos, target))
                {
                    float dis = Vector3.Distance(pos, target);
                    // Casts from the body centre over exactly this frame's step length, so hits
                    // follow the path actually travelled.
                    List<Character> targets = roleCharacter.RayGroupAtkRange(attackData, attackAngle, roleCharacter.GetCenterPos(), dis);
                    if (targets != null)
                    {
                        List<Character> noRepeatList = new List<Character>();
                        for (int i = 0; i < targets.Count; i++)
                        {
                            // Keeps only targets not yet hit in this dash and records them, so a
                            // character overlapping several frames is damaged once.
                            if (!hitCharacterSet.Contains(targets[i].CharacterId))
                            {
                                hitCharacterSet.Add(targets[i].CharacterId);
                                noRepeatList.Add(targets[i]);
                            }
                        }
                        if (noRepeatList.Count > 0)
                        {
                            AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove, EBeAttackEffect.爪击);
                            roleCharacter.AttackHarm(noRepeatList, attackParam);
                        }
                    }
                    // The move is applied only after hits along the step have been resolved.
                    roleCharacter.transform.position = target;
                }
            }
        }
    }
}
