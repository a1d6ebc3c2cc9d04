/*
 * Sequences attacks across combat entries. The first entry uses 技能5. After that, two random basic
 * attacks (技能1 or 技能2 at even odds) are followed by the attacks in specialAttackArr, one per
 * entry.
 */
using System;

namespace LORVETRO
{
    public class GovernorSpearAICombat: AICombat
    {
        private bool startCombat;
        private int generalAttackCount;
        /// <summary>
        /// 特殊攻击列表
        /// </summary>
        private RoleStateGovernorSpear[] specialAttackArr = new[] {RoleStateGovernorSpear.炫目武技, RoleStateGovernorSpear.圆挥,RoleStateGovernorSpear.雷电招来};
        private int specialAttackIndex;
        public GovernorSpearAICombat(RoleCharacter roleCharacter) : base(roleCharacter){}

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            if (!startCombat)
            {
                aiRole.SetSequentState(ERoleState.技能5);
                startCombat = true;
            } else if (generalAttackCount >= 2)
            {
                aiRole.SetSequentState((ERoleState)specialAttackArr[specialAttackIndex]);
                specialAttackIndex += 1;
                // The index and basic count reset only after the last special. A full cycle after
                // the opener is therefore 技能1/2, 技能1/2, then the three specials in order.
                if (specialAttackIndex >= specialAttackArr.Length)
                {
                    specialAttackIndex = 0;
                    generalAttackCount = 0;
                }
            }
            else
            {
                var random = UnityEngine.Random.Range(0, 100);
                if (random < 50)
                {
                    aiRole.SetSequentState(ERoleState.技能1);
                }
                else
                {
                    aiRole.SetSequentState(ERoleState.技能2);
                }

                generalAttackCount += 1;
            }
        }
    }
}
