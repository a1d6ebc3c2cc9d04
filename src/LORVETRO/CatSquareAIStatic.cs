/*
 * Lets an idle cat act on its own: each time the inherited timeCount passes 5, a free role has a
 * 50% chance to play the 受击 state, and the timer restarts either way.
 */
using System;
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// 广场猫Ai
    /// </summary>
    public class CatSquareAIStatic : AIStatic
    {
        public CatSquareAIStatic(RoleCharacter roleCharacter) : base(roleCharacter)
        {
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            if (timeCount > 5)
            {
                if (UnityEngine.Random.Range(0, 100) < 50 && aiRole.IsFree())
                {
                    aiRole.SetSequentState(ERoleState.受击);
                }
                timeCount = 0;
            }
        }
    }
}
