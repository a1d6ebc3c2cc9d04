/*
 * Starts each combat with a 50/50 pick between 技能1 and 技能2. The choice does not depend on distance
 * or on whether a target exists.
 */
using System;
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// 走私者盾战斗AI
    /// </summary>
    public class SmuggleShieldAICombat : AICombat
    {
        public SmuggleShieldAICombat(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                aiRole.SetSequentState(ERoleState.技能1);
            }
            else
            {
                aiRole.SetSequentState(ERoleState.技能2);
            }
        }
    }
}
