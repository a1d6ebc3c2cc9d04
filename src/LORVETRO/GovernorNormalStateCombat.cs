/*
 * Combat state for the governor: it casts the character to GovernorNormal once into governor for
 * subclasses and formats state names through RoleStateGovernorNormal.
 */
namespace LORVETRO
{
    public class GovernorNormalStateCombat : EnemyStateCombat
    {
        protected GovernorNormal governor;

        public GovernorNormalStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            governor = (GovernorNormal)roleCharacter;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateGovernorNormal)currentState).ToString();
        }
    }
}
