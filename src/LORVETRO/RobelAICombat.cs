/*
 * Picks one skill on entering combat from the distance to the target. Beyond attack range it uses
 * 技能5 or 技能4 at even odds; within it, 技能6. With no target, nothing is set.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 【RoleEnemy基类】攻击AI
    /// </summary>
    public class RobelAICombat : AICombat
    {
        public RobelAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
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
                // Rolls 0-49 of the integer range 0-99 choose 技能5, and 50-99 choose 技能4.
                var randomIndex = UnityEngine.Random.Range(0, 100);
                if (distance > aiRole.aiPolicy.attackRange)
                {
                    if (randomIndex < 50)
                    {
                        aiRole.SetSequentState(ERoleState.技能5);
                    }
                    else
                    {
                        aiRole.SetSequentState(ERoleState.技能4);
                    }
                }
                else
                {
                    aiRole.SetSequentState(ERoleState.技能6);
                }
            }
        }
    }
}
