/*
 * Death state for the governor that only changes the flags of the base EnemyStateDead: reduceOrder
 * and disableEnemy off, colliderFlag and showDustFlag on.
 */
namespace LORVETRO
{
    public class GovernorStateDead : EnemyStateDead
    {
        public GovernorStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            reduceOrder = false;
            colliderFlag = true;
            disableEnemy = false;
            showDustFlag = true;
        }
    }
}
