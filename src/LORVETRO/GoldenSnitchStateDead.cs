/*
 * Death handling for the golden snitch: it drops its items through GoldenSnitch.DropItems and then
 * deactivates its game object.
 */
namespace LORVETRO
{
    public class GoldenSnitchStateDead : EnemyStateDead
    {
        public GoldenSnitchStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnDead()
        {
            ((GoldenSnitch)roleCharacter).DropItems();
            roleCharacter.gameObject.SetActive(false);
        }
    }
}
