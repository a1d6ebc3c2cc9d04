/*
 * Base for HongLian's concurrent states. It runs StateConcurrent.Init, which loads attackData,
 * caches the character as HongLian, and takes state names from RoleStateHongLian.
 */
namespace LORVETRO
{
    public class HongLianStateConcurrent : StateConcurrent
    {
        protected HongLian hongLian;

        public HongLianStateConcurrent(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            hongLian = (HongLian)character;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateHongLian)currentState).ToString();
        }
    }
}
