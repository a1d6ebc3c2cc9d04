/*
 * Plays the EMotion.出场 motion for a role character when this sequential state runs its OnMotion
 * step.
 */
namespace LORVETRO
{
    public class StateAppear : StateSequent
    {
        public StateAppear(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.出场, 1f);
        }
    }
}
