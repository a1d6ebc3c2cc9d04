/*
 * On entering combat, uses 技能1 or 技能2 at even odds until 技能2 has been chosen once. From then on,
 * every entry uses 技能1.
 */
using System;

namespace LORVETRO
{
    public class GangsterKnifeAICombat: AICombat
    {
        private bool skill2Release;
        public GangsterKnifeAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        // 进入方法
        public override void OnStart()
        {
            base.OnStart();
            if (skill2Release)
            {
                aiRole.SetSequentState(ERoleState.技能1);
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
                    // skill2Release is never reset in this class, so 技能2 is used at most once per
                    // instance.
                    skill2Release = true;
                }
            }
        }
    }
}
