/*
 * Every entry into combat sets the role to 技能1, with no check on target or distance.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 【RoleEnemy基类】攻击AI
    /// </summary>
    public class EnemyAICombat: AICombat
    {
        public EnemyAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            aiRole.SetSequentState(ERoleState.技能1);
        }
    }
}
