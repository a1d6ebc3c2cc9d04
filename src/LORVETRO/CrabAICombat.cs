/*
 * Picks one of four skills on entering combat, weighted by whether the target is beyond attack
 * range. With no target, nothing is set.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    public class CrabAICombat: AICombat
    {
        public CrabAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            Vector3? targetPos = aiRole.GetTargetPos();
            if (targetPos != null)
            {
                Vector3 curPos = aiRole.transform.position;
                Vector3 targetVec = (Vector3)targetPos;
                float distance = Vector3.Distance(curPos, targetVec);
                // Integer Random.Range(0, 100) returns 0 to 99, so each threshold below reads as a
                // percentage.
                var randomIndex = UnityEngine.Random.Range(0, 100);
                // Beyond range, rolls 0-29 give 技能2, 30-59 give 技能3 and 60-99 give 技能4: 30%, 30%
                // and 40%.
                if (distance > aiRole.aiPolicy.attackRange)
                {
                    if (randomIndex < 30)
                    {
                        aiRole.SetSequentState(ERoleState.技能2);
                    }
                    else if (randomIndex < 60)
                    {
                        aiRole.SetSequentState(ERoleState.技能3);
                    }
                    else
                    {
                        aiRole.SetSequentState(ERoleState.技能4);
                    }
                }
                else
                {
                    // In range, 技能1 takes 50% (0-49), 技能2 15% (50-64), 技能3 5% (65-69) and 技能4 30%
                    // (70-99).
                    if (randomIndex < 50)
                    {
                        aiRole.SetSequentState(ERoleState.技能1);
                    }
                    else if (randomIndex < 65)
                    {
                        aiRole.SetSequentState(ERoleState.技能2);
                    }
                    else if (randomIndex < 70)
                    {
                        aiRole.SetSequentState(ERoleState.技能3);
                    }
                    else
                    {
                        aiRole.SetSequentState(ERoleState.技能4);
                    }
                }
            }
        }
    }
}
