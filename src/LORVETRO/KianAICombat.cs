/*
 * The first entry uses 技能3. After that, every two entries that pick 技能1 or 技能4 are followed by one
 * that picks 技能2 or 技能3 at even odds.
 */
using System;

namespace LORVETRO
{
    public class KianAICombat: AICombat
    {
        private int combatCount = -1;
        public KianAICombat(RoleCharacter roleCharacter) : base(roleCharacter){}

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            var random = UnityEngine.Random.Range(0, 100);
            if (combatCount == -1)
            {
                aiRole.SetSequentState(ERoleState.技能3);
                combatCount += 1;
            } else if (combatCount >= 2)
            {
                if (random < 50)
                {
                    aiRole.SetSequentState(ERoleState.技能2);
                }
                else
                {
                    aiRole.SetSequentState(ERoleState.技能3);
                }
                combatCount = 0;
            }
            else
            {
                // When lastSkill is 技能2 the role always follows with 技能4; otherwise 技能1 and 技能4
                // are even odds.
                if (aiRole.lastSkill == ERoleState.技能2)
                {
                    aiRole.SetSequentState(ERoleState.技能4);
                }
                else if (random < 50)
                {
                    aiRole.SetSequentState(ERoleState.技能1);
                }
                else
                {
                    aiRole.SetSequentState(ERoleState.技能4);
                }
                combatCount += 1;
            }
        }
    }
}
