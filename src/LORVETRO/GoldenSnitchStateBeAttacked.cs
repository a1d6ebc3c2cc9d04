/*
 * Hit reaction for the golden snitch that keeps EnemyStateBeAttack's behaviour but plays no hit
 * animation, since OnMotion is empty.
 */
namespace LORVETRO
{
    public class GoldenSnitchStateBeAttacked : EnemyStateBeAttack
    {
        public GoldenSnitchStateBeAttacked(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
        }
    }
}
