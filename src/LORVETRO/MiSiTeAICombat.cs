/*
 * Chooses a skill each time combat is enabled, based on the attack period passed as data[0].
 */
using UnityEngine;
namespace LORVETRO
{
    public class MiSiTeAICombat : AICombat
    {
        public MiSiTeAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            OnEnable = (object[] data) =>
            {
                EAttackPeriod period = (EAttackPeriod)data[0];
                // In the first period the skill depends on distance: 技能1 within attackRange, 技能2
                // beyond it, and nothing if there is no target. The second period always uses 技能3,
                // and other periods do nothing.
                if (period == EAttackPeriod.第一阶段)
                {
                    Vector3? targetPos = aiRole.GetTargetPos();
                    if (targetPos != null)
                    {
                        if (Vector3.Distance(aiRole.transform.position, targetPos.Value) <= aiRole.aiPolicy.attackRange)
                        {
                            aiRole.SetSequentState(ERoleState.技能1);
                        }
                        else
                        {
                            aiRole.SetSequentState(ERoleState.技能2);
                        }
                    }
                }
                else if (period == EAttackPeriod.第二阶段)
                {
                    aiRole.SetSequentState(ERoleState.技能3);
                }
            };
        }
    }
}
