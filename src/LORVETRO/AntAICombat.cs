/*
 * On entering combat, picks one skill from the distance to the target. Within attack range it uses
 * 技能3. Beyond it, half the time it uses 技能1 against the player's hero and 技能2 against anyone else;
 * the other half it uses 技能2.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 【蚂蚁人】攻击AI
    /// </summary>
    public class AntAICombat: AICombat
    {
        public AntAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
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
                var randomIndex = UnityEngine.Random.Range(0, 100);
                if (distance > aiRole.aiPolicy.attackRange)
                {
                    if (randomIndex < 50)
                    {
                        // The check compares CharacterId with the Hero held by PlayerService, so
                        // in this class 技能1 is chosen only against that hero.
                        if (aiRole.ATKTarget.CharacterId == Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.CharacterId)
                        {
                            aiRole.SetSequentState(ERoleState.技能1);
                        }
                        else
                        {
                            aiRole.SetSequentState(ERoleState.技能2);
                        }
                    }
                    else
                    {
                        aiRole.SetSequentState(ERoleState.技能2);
                    }
                }
                else
                {
                    aiRole.SetSequentState(ERoleState.技能3);
                }
            }
        }
    }
    
}
