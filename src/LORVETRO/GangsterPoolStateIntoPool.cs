/*
 * Sequence step where the pool enemy sinks: entry hides its head display and sets 隐形 as nextState,
 * and the motion is 正下入池.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class GangsterPoolStateIntoPool : StateSequent
    {
        public GangsterPoolStateIntoPool(RoleCharacter character, ERoleState roleState)
        {
            // Sets up through Init with the character and state rather than through a base
            // constructor call.
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateGangsterPool)currentState).ToString();
        }

        public override void OnStart()
        {
            base.OnStart();
            nextState = ERoleState.隐形;
            roleCharacter.DisplayHead(false);
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.正下入池);
        }
    }
}
