/*
 * Sequence step for the pool enemy while hidden: it only plays the 隐身闲置 clip, with state names
 * formatted through RoleStateGangsterPool.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class GangsterPoolStateInvisible : StateSequent
    {
        public GangsterPoolStateInvisible(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateGangsterPool)currentState).ToString();
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.隐身闲置);
        }
    }
}
