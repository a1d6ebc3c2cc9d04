/*
 * On entering the 防御 behaviour, the role is switched straight to the 怒 state.
 */
using UnityEngine;


namespace LORVETRO
{
    public class RobelAIDefend: AIDefend
    {
        public RobelAIDefend(RoleCharacter roleCharacter) : base(roleCharacter){}

        public override void OnStart()
        {
            base.OnStart();
            aiRole.SetSequentState(ERoleState.怒);
        }
    }
}
