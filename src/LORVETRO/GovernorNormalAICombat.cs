/*
 * Drives the GovernorNormal role's attacks in step with the MantaHuman fetched from EnemyService.
 * The first entry uses 技能1 and sets useWeiYa. Later entries pick 技能2 or 技能3 at even odds until the
 * MantaHuman reports finishCombatRound; that entry uses 技能4 and clears useWeiYa, so the cycle
 * starts over. Once the governor's own finishCombatRound is set, nothing is chosen.
 */
using System;

namespace LORVETRO
{
    public class GovernorNormalAICombat: AICombat
    {
        private bool useWeiYa;
        private GovernorNormal governor;
        private MantaHuman manta;
        public GovernorNormalAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            governor = (GovernorNormal) roleCharacter;
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            if (manta == null)
            {
                manta = Stars.SingletonMonoBehaviour<EnemyService>.Instance.mantaHuman;
            }

            if (governor.finishCombatRound)
            {
                return;
            }
            if (useWeiYa)
            {
                if (manta.finishCombatRound)
                {
                    aiRole.SetSequentState(ERoleState.技能4);
                    useWeiYa = false;
                }
                else
                {
                    var random = UnityEngine.Random.Range(0, 100);
                    if (random < 50)
                    {
                        aiRole.SetSequentState(ERoleState.技能2);
                    }
                    else
                    {
                        aiRole.SetSequentState(ERoleState.技能3);
                    }
                }
            }
            else
            {
                aiRole.SetSequentState(ERoleState.技能1);
                useWeiYa = true;
            }
        }
    }
}
