/*
 * Selects the swordman's skill at combat start from three inputs: the attack period, whether the
 * target lies beyond attackRange, and a roll from 0 to 99. Periods other than the two handled set
 * no state.
 */
using System;
using UnityEngine;
namespace LORVETRO
{
    public class SwordmanAICombat : AICombat
    {
        public SwordmanAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Vector3? targetPos = aiRole.GetTargetPos();
            if (targetPos != null)
            {
                float dis = Vector3.Distance(aiRole.transform.position, targetPos.Value);
                int prob = UnityEngine.Random.Range(0, 100);
                // The cast assumes the role is a SwordMan; any other RoleCharacter throws here.
                SwordMan swordman = (SwordMan)aiRole;
                switch (swordman.attackPeriod)
                {
                    // First period: beyond range it is 60% 技能10 and 40% 技能6, and within range it
                    // is always 技能10.
                    case EAttackPeriod.第一阶段:
                        if (dis > aiRole.aiPolicy.attackRange)
                        {
                            if (prob < 60)
                            {
                                aiRole.SetSequentState(ERoleState.技能10);
                            }
                            else
                            {
                                aiRole.SetSequentState(ERoleState.技能6);
                            }
                        }
                        else
                        {
                            aiRole.SetSequentState(ERoleState.技能10);
                        }
                        break;
            
                    // Second period, beyond range: rolls 0 to 19 give 技能10, 20 to 39 give 技能11, 40
                    // to 69 give 技能8, and 70 to 99 give 技能7. For example, a roll of 45 gives 技能8.
                    case EAttackPeriod.第二阶段:
                        if (dis > aiRole.aiPolicy.attackRange)
                        {
                            if (prob < 20)
                            {
                                aiRole.SetSequentState(ERoleState.技能10);
                            }
                            else if (prob < 40)
                            {
                                aiRole.SetSequentState(ERoleState.技能11);
                            }
                            else if (prob < 70)
                            {
                                aiRole.SetSequentState(ERoleState.技能8);
                            }
                            else
                            {
                                aiRole.SetSequentState(ERoleState.技能7);
                            }
                        }
                        else
                        {
                            // Second period, within range: 60% 技能10, 20% 技能11 and 20% 技能8. 技能7 is
                            // only chosen at distance.
                            if (prob < 60)
                            {
                                aiRole.SetSequentState(ERoleState.技能10);
                            }
                            else if (prob < 80)
                            {
                                aiRole.SetSequentState(ERoleState.技能11);
                            }
                            else
                            {
                                aiRole.SetSequentState(ERoleState.技能8);
                            }
                        }
                        break;
                }
            }
        }
    }
}
