/*
 * Death state for MantaHuman that only sets three base flags: reduceOrder off, colliderFlag and
 * showDustFlag on.
 */
namespace LORVETRO
{
    public class MantaHumanStateDead : EnemyStateDead
    {
        public MantaHumanStateDead(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            reduceOrder = false;
            colliderFlag = true;
            showDustFlag = true;
        }
    }
}
