/*
 * Same idle loop as the square cat, with a shorter period and a different state: once timeCount
 * passes 3, a free role has a 50% chance to enter 倒地.
 */
using System;
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// 幽邃之路猫AI
    /// </summary>
    public class CatUndergroundAIStatic : AIStatic
    {
        public CatUndergroundAIStatic(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount > 3)
            {
                if (UnityEngine.Random.Range(0, 100) < 50 && aiRole.IsFree())
                {
                    aiRole.SetSequentState(ERoleState.倒地);
                }
                // This reset runs whether or not the roll succeeded, so there is at most one roll
                // per period.
                timeCount = 0;
            }
        }
    }
}
