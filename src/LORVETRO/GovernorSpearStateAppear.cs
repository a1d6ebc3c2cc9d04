/*
 * Ends the spear governor's appearance: it turns to face Hero, runs the base transition, then
 * sends CV_DIALOG_DISPLAY with true.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorSpearStateAppear : StateAppear
    {
        public GovernorSpearStateAppear(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void NextState()
        {
            roleCharacter.FaceToCharacter(Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero);
            base.NextState();
            Stars.Game.Get().SendNotification("CV_DIALOG_DISPLAY", true);
        }
    }
}
