/*
 * A ShiLing dizzy state that keeps StateDizzy's behaviour as it is.
 */
namespace LORVETRO
{
    public class ToriStateDizzy : StateDizzy
    {
        public ToriStateDizzy(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
    }
}
