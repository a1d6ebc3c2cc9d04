/*
 * Picks 技能1, 技能2 or 技能3 at roughly equal odds on each entry. After five of these it uses 技能4 once
 * and starts counting again.
 */
using System;

namespace LORVETRO
{
    public class HardwinAICombat: AICombat
    {
        private int combatCount;
        public HardwinAICombat(RoleCharacter roleCharacter) : base(roleCharacter){}

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            if (combatCount >= 5)
            {
                aiRole.SetSequentState(ERoleState.技能4);
                combatCount = 0;
            }
            else
            {
                var random = UnityEngine.Random.Range(0, 100);
                // Rolls 0-32, 33-65 and 66-99 give 33%, 33% and 34%.
                if (random < 33)
                {
                    aiRole.SetSequentState(ERoleState.技能1);
                }
                else if (random < 66)
                {
                    aiRole.SetSequentState(ERoleState.技能2);
                }
                else
                {
                    aiRole.SetSequentState(ERoleState.技能3);
                }

                combatCount += 1;
            }
        }
    }
}
