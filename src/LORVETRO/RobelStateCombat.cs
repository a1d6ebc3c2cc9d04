/*
 * Base combat state for Robel that keeps the character cast as Robel for subclasses and names
 * states through RoleStateRobel.
 */
namespace LORVETRO
{
    public class RobelStateCombat : EnemyStateCombat
    {
        protected Robel robel;
        public RobelStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            this.robel = (Robel)character;
        }
        protected override string GetCustomStateName()
        {
            RoleStateRobel state = (RoleStateRobel)currentState;
            return state.ToString();
        }
    }
}
