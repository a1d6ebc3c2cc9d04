/*
 * Plays the shield-lift motion matching the hero's eight-way facing, as a sequent state. The state
 * name is reported through the RoleStateSid enum.
 */
using LORVETRO;

namespace LORVETRO
{
    /// <summary>
    /// 开护盾
    /// </summary>
    public class SidStateLiftShield : StateSequent
    {
        public SidStateLiftShield(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
        }

        protected override string GetCustomStateName()
        {
            // Casts currentState to RoleStateSid, so the custom state name is that enum's name for
            // the value.
            return ((RoleStateSid)currentState).ToString();
        }

        /// <summary>
        /// The diagonals share the 上 or 下 clip, and left and right share 横. A direction outside the
        /// eight cases plays nothing.
        /// </summary>
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.支援护盾上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.支援护盾下;
                    break;
                case EDirection.向上:
                    motion = EMotion.支援护盾;
                    break;
                case EDirection.向下:
                    motion = EMotion.支援护盾下_1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.支援护盾横;
                    break;
            }
            if(motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
