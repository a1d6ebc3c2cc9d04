/*
 * Picks the MantaBoss's next skill on entering combat. 技能3 always follows 技能2. Otherwise, against
 * a hero target 技能5 and 技能2 are even odds, and against any other target it uses 技能5.
 */
namespace LORVETRO
{
    public class MantaBossAICombat: AICombat
    {
        
        private MantaBoss mantaBoss;
        public MantaBossAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            mantaBoss = (MantaBoss) roleCharacter;
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            if (aiRole.lastSkill == ERoleState.技能2)
            {
                aiRole.SetSequentState(ERoleState.技能3);
            }
            else if (FTHelper.IsHero(aiRole.GetTargetRoleId()))
            {
                if (UnityEngine.Random.Range(0, 100) < 50)
                {
                    aiRole.SetSequentState(ERoleState.技能5);
                }
                else
                {
                    // Before 技能2 starts again, DestroySelf is called on an active lastStone and
                    // the reference is cleared.
                    if (mantaBoss.lastStone != null && mantaBoss.lastStone.gameObject.activeSelf)
                    {
                        mantaBoss.lastStone.DestroySelf(true);
                        mantaBoss.lastStone = null;
                    }

                    aiRole.SetSequentState(ERoleState.技能2);
                }
            }
            else
            {
                aiRole.SetSequentState(ERoleState.技能5);
            }
        }
    }
}
