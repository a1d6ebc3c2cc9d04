/*
 * Base combat state for MantaHuman that keeps the character cast as MantaHuman for subclasses.
 */
namespace LORVETRO
{
    public class MantaHumanStateCombat : EnemyStateCombat
    {
        protected MantaHuman mantaHuman;
        public MantaHumanStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            this.mantaHuman = (MantaHuman)roleCharacter;
        }

        protected override string GetCustomStateName()
        {
            // currentState is cast to RoleStateMantaHuman, so the returned name comes from that
            // enum's member names.
            RoleStateMantaHuman state = (RoleStateMantaHuman)currentState;
            return state.ToString();
        }
    }
}
