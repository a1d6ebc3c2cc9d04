/*
 * Every entry into combat sets the role to 技能1, regardless of target or distance.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GoldenSnitchAICombat: AICombat
    {
        
        public GoldenSnitchAICombat(RoleCharacter roleCharacter) : base(roleCharacter){}

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            aiRole.SetSequentState(ERoleState.技能1);
        }
    }
}
