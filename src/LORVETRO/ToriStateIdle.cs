/*
 * A ShiLing idle state that uses PlayerStateIdle as it is. OnStart only calls the base.
 */
namespace LORVETRO
{
    public class ToriStateIdle : PlayerStateIdle
    {
        public ToriStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
        }

    }
}
