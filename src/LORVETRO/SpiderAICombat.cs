/*
 * Picks a skill at combat start by target distance: 技能2 beyond attackRange, 技能1 within it. Nothing
 * happens when GetTargetPos returns null.
 */
using UnityEngine;
namespace LORVETRO
{
    public class SpiderAICombat : AICombat
    {
        public SpiderAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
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
                    aiRole.SetSequentState(ERoleState.技能2);
                }
                else
                {
                    aiRole.SetSequentState(ERoleState.技能1);
                }
            }
        }
    }
}
