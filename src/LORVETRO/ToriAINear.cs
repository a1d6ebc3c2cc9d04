/*
 * Replaces AINear's update with a fixed 0.2-second tick. Each tick, it either approaches the
 * current target or gives up the chase and goes to 静止.
 */
using UnityEngine;

/// <summary>
/// 靠近敌人
/// </summary>
namespace LORVETRO
{
    public class ToriAINear : AINear
    {
        public ToriAINear(RoleCharacter roleCharacter) : base(roleCharacter)
        {

        }

        public override void MyUpdate()
        {
            timeCount += Time.deltaTime;
            if (timeCount >= 0.2f)
            {
                timeCount = 0;
                Vector3? targetPos = aiRole.GetTargetPos();
                // A missing target or the 击飞 state forces closeFlag.
                if (targetPos != null && aiRole.sequentState != ERoleState.击飞)
                {
                    // While 技能2 is playing, the role switches to 静止 instead of approaching.
                    if (aiRole.sequentState == ERoleState.技能2)
                    {
                        aiRole.SetAI(EAIState.静止);
                    }
                    else
                    {   
                        HandleNear(targetPos.Value);
                    }
                }
                else
                {
                    closeFlag = true;
                }
                // Whenever closeFlag is set, whether here or earlier, the attack target is cleared
                // before stopping.
                if (closeFlag)
                {
                    aiRole.ChangeATKTarget(null, true, true);
                    aiRole.SetAI(EAIState.静止);
                }
            }
        }
    }
}
