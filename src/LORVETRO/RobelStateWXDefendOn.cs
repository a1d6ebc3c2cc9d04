/*
 * Holds Robel's defend pose by playing the diagonal defend animation for the current facing; it
 * adds no start, update or transition logic of its own.
 */
using UnityEngine;

namespace LORVETRO
{
    public class RobelStateWXDefendOn : RobelStateCombat
    {
        public RobelStateWXDefendOn(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
            // Only the four diagonal directions map to an animation; straight facings play
            // nothing.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上防御;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下防御;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
