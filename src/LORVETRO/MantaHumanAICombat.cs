
/*
 * Steps the MantaHuman through combatArr, a fixed five-move pattern of 雷击 and 雷球, one move per
 * combat entry. On the ground the pattern simply loops. Off the ground, finishing the fifth move
 * sets finishCombatRound. The next entry then uses 美人护盾 once, and further entries set nothing
 * while finishCombatRound stays set.
 */
namespace LORVETRO
{
    public class MantaHumanAICombat: AICombat
    {
        private RoleStateMantaHuman[] combatArr = new []
        {
            RoleStateMantaHuman.雷击, RoleStateMantaHuman.雷球, RoleStateMantaHuman.雷击, RoleStateMantaHuman.雷球,
            RoleStateMantaHuman.雷击
        };
        // 出招次数
        private int combatIndex;
        private bool useProtect;
        private GovernorNormal governor;
        private MantaHuman manta;
        
        public MantaHumanAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            manta = (MantaHuman) roleCharacter;
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            if (governor == null)
            {
                governor = Stars.SingletonMonoBehaviour<EnemyService>.Instance.governorNormal;
            }

            RoleStateMantaHuman targetState = RoleStateMantaHuman.None;
            if (manta.isOnGround)
            {
                // combatIndex is incremented before indexing and reset to -1 after index 4, so the
                // entry after the last move reads index 0 again.
                combatIndex += 1;
                targetState = combatArr[combatIndex];
                if (combatIndex >= combatArr.Length - 1)
                {
                    combatIndex = -1;
                }
            }
            else
            {
                // 一次回合结束
                if (manta.finishCombatRound)
                {
                    // useProtect allows 美人护盾 once per finished round. It is cleared when a round's
                    // fifth move sets finishCombatRound.
                    if (!useProtect)
                    {
                        aiRole.SetSequentState((ERoleState)RoleStateMantaHuman.美人护盾);
                        useProtect = true;
                        combatIndex = -1;
                    }
                }
                else
                {
                    combatIndex += 1;
                    targetState = combatArr[combatIndex];
                    if (combatIndex >= combatArr.Length - 1)
                    {
                        manta.finishCombatRound = true;
                        useProtect = false;
                        combatIndex = -1;
                    }
                }
            }

            if (targetState != RoleStateMantaHuman.None)
            {
                aiRole.SetSequentState((ERoleState)targetState);
            }
        }
    }
}
