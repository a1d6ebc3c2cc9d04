/*
 * Picks a skill when combat starts, by distance to the target. Beyond attackRange it uses 技能3.
 * Within range it is a 50/50 roll between 技能4 and 技能2. Nothing is chosen when GetTargetPos returns
 * null.
 */
using System;
using UnityEngine;
namespace LORVETRO
{
    public class SegaAICombat : AICombat
    {
        public SegaAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Vector3? targetPos = aiRole.GetTargetPos();
            if (targetPos != null)
            {
                if (Vector3.Distance(aiRole.transform.position, targetPos.Value) > aiRole.aiPolicy.attackRange)
                {
                    aiRole.SetSequentState(ERoleState.技能3);
                }
                else
                {
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        aiRole.SetSequentState(ERoleState.技能4);
                    }
                    else
                    {
                        aiRole.SetSequentState(ERoleState.技能2);
                    }
                }
            }
        }
    }
}
