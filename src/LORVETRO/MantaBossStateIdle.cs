/*
 * Idle state that picks the Manta boss's loop from its posture and previous state. Lying down
 * plays 倒地闲置, coming out of BOSS_MA_TA_YI_DIE_2 plays 斜下技能6, and otherwise the normal 斜下闲置 plays.
 * MyUpdate caps each idle stretch at five seconds; if the boss is still down at that point, it is
 * stood up and queued into BOSS_MA_TA_ER_DIE_2.
 */
using UnityEngine;

namespace LORVETRO
{
    public class MantaBossStateIdle : StateIdle
    {
        private MantaBoss manta;

        public MantaBossStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            manta = character as MantaBoss;
        }

        public override void OnMotion()
        {
            EMotion eStateName = EMotion.None;
            if (manta.modelPosture == EModelPosture.倒地)
            {
                eStateName = EMotion.倒地闲置;
            }
            else
            {
                if (lastState == ERoleState.BOSS_MA_TA_YI_DIE_2)
                {
                    eStateName = EMotion.斜下技能6;
                }
                else
                {
                    eStateName = EMotion.斜下闲置;
                }
            }

            if (eStateName != EMotion.None)
            {
                manta.PlayMotion(eStateName);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            //防止动作被无限循环
            if (timeCount > 5)
            {
                // The counter also resets for a standing boss, so a standing idle simply starts a
                // new five-second window.
                timeCount = 0;
                if(manta.modelPosture == EModelPosture.倒地)
                {
                    manta.modelPosture = EModelPosture.站立;
                    manta.SetSequentState(ERoleState.BOSS_MA_TA_ER_DIE_2);
                    manta.SetRiseDownParam();
                }
            }
        }
    }
}
