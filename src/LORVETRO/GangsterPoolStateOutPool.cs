/*
 * Sequence step where the pool enemy surfaces: entry turns back on the head display that the
 * sinking step hid, and the motion is 正下出池.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class GangsterPoolStateOutPool : StateSequent
    {
        public GangsterPoolStateOutPool(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateGangsterPool)currentState).ToString();
        }

        public override void OnStart()
        {
            base.OnStart();
            roleCharacter.DisplayHead(true);
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.正下出池);
        }
    }
}
