/*
 * Idle state for 团子 that plays the 团子受击 motion while the character's hasBeAttacked flag is set,
 * and the default idle motion otherwise.
 */
namespace LORVETRO
{
    public class TuanZiStateIdle : StateIdle
    {
        private TuanZi tuanZi;

        public TuanZiStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            tuanZi = (TuanZi)character;
        }
        public override void OnMotion()
        {
            if (tuanZi.hasBeAttacked)
            {
                roleCharacter.PlayMotion(EMotion.团子受击);
            }
            else
            {
                base.OnMotion();
            }
        }
    }
}
