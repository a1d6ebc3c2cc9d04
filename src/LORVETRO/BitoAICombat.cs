/*
 * Picks one action on entering combat from the distance to the target. It uses 闪避 when closer than
 * 2 units, 技能1 when beyond attack range and 技能2 otherwise. Nothing is set when there is no target.
 */
using UnityEngine;

namespace LORVETRO
{
    public class BitoAICombat: AICombat
    {

        public BitoAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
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
                // The 2-unit check comes first, so with an attack range below 2 the 技能2 branch is
                // never reached.
                if (distance < 2f)
                {
                    aiRole.SetSequentState(ERoleState.闪避);
                }
                else if (distance > aiRole.aiPolicy.attackRange)
                {
                    aiRole.SetSequentState(ERoleState.技能1);
                }
                else
                {
                    aiRole.SetSequentState(ERoleState.技能2);
                }
            }
        }
    }
}
