/*
 * Every entry into combat sets the role to 技能1, with no check on target or distance.
 */
namespace LORVETRO
{
    /// <summary>
    /// 【大鼠王】攻击AI
    /// </summary>
    public class MouseBossAICombat: AICombat
    {
        public MouseBossAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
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
