/*
 * Knockdown state for the spear governor. It plays EMotion.倒地 whatever the direction and uses Init
 * instead of a base constructor.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorSpearStateDown : StateSequent
    {
        public GovernorSpearStateDown(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.倒地);
        }
    }
}
