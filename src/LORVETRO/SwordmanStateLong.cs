/*
 * Dash-attack state for the sword-man with dash speed 30. When combat is enabled it aims at a
 * point 0.8 units past the target along the approach line. It derives the dash time from the
 * passable distance and the speed, then runs the dash coroutine at a constant velocity. Each dash
 * step casts a box along the move, and if the character with id 1 is inside and its ShieldAttacker
 * returns true, the step returns true without the base move. Hits show the 风月 effect and add 裂伤 to
 * players.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 冲天冲刺使用状态
    /// </summary>
    public class SwordmanStateLong : StateDashAttack
    {
        public SwordmanStateLong(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            dashSpeed = 30f;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateSwordMan) currentState).ToString();
        }

        /// <summary>
        /// 使能战斗
        /// </summary>
        /// <param name="flag"></param>
        public override void EnableCombat(bool flag)
        {
            if (flag)
            {
                Vector3? targetPos = roleCharacter.GetTargetPos();
                // No target position means no dash starts.
                if (targetPos != null)
                {
                    Vector3 startPos = roleCharacter.transform.position;
                    Vector3 endPos = targetPos.Value;
                    // dir points from the target back toward the character, so subtracting it
                    // pushes the end point beyond the target. Example: start (0,0) and target
                    // (5,0) give dir (-1,0), so the end point is (5.8,0) and the distance is 5.8.
                    Vector3 dir = (startPos - endPos).normalized;
                    Vector3 realEndPos = endPos - dir * 0.8f;
                    float distance = Vector3.Distance(startPos, realEndPos);
                    // The distance returned for the path is divided by dashSpeed to get the time.
                    // If all 5.8 units are returned, the time is 5.8/30, about 0.19 s.
                    float dashTime = FTGraphic.GetDistanceThroughable(roleCharacter, startPos, distance, attackAngle) / dashSpeed;
                    // The velocity is the full displacement divided by that time, so its size
                    // equals dashSpeed only when the returned distance matches the straight
                    // distance; a shorter returned distance makes the dash faster.
                    Vector3 speed = (realEndPos - startPos) / dashTime;
                    roleCharacter.StartCoroutine(IEDash(speed, dashTime));
                }
            }
        }

        protected override bool DashMove(Vector3 newPos)
        {
            Vector3 startPos = roleCharacter.transform.position;
            float distance = Vector3.Distance(startPos, newPos);
            // The box cast covers exactly this step's length from the current position along
            // attackAngle, using 0.6 as the box size.
            List<Character> hitTargetList = roleCharacter.RayBoxAtk(distance, 0.6f, attackAngle, startPos);
            if (hitTargetList != null)
            {
                for (int i = 0; i < hitTargetList.Count; i++)
                {
                    // Only the character whose CharacterId is 1 is tested; other hits do not stop
                    // the step.
                    if (hitTargetList[i].CharacterId == 1)
                    {
                        if (((Sid)hitTargetList[i]).ShieldAttacker(roleCharacter))
                            return true;
                    }                
                }
            }
            return base.DashMove(newPos);
        }

        public override bool HandleHit()
        {
            // The child is found by name on each hit, so the 风月 node must exist.
            GameObject go = roleCharacter.roleAnima2D.gameObject.FindChildNode("风月").gameObject;
            go.SetActive(true);
            return base.HandleHit();
        }

        /// <summary>
        /// 伤害处理
        /// </summary>
        /// <param name="hitTargetList"></param>
        protected override void HandleHarm(List<Character> hitTargetList)
        {
            base.HandleHarm(hitTargetList);
            foreach (Character hitTarget in hitTargetList)
            {
                if (FTHelper.IsPlayer(hitTarget.CharacterId))
                {
                    ((Player)hitTarget).AddBuff(EBuff.裂伤, roleCharacter, 1);
                }
            }
        }

        protected override void DashAttackMotion()
        {
            // 动作控制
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

        // 动作控制
        public override void OnMotion()
        {
            // The wind-up motion uses 技能3_2, while the dash itself uses 技能3 in DashAttackMotion.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3_2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3_2;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
