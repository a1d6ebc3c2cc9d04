/*
 * Idle state for the shield smuggler that plays the diagonal 受击 animation as its idle pose for the
 * current facing; straight facings play nothing.
 */
using UnityEngine;

namespace LORVETRO
{
    public class SmuggleShieldStateIdle : StateIdle
    {
        public SmuggleShieldStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上受击;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下受击;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
