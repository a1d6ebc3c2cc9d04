/*
 * Sega's circle skill: it only chooses the diagonal skill-3 animation for the current facing and
 * leaves all combat handling to SegaStateCombat.
 */
using UnityEngine;

namespace LORVETRO
{
    public class SegaStateCircle : SegaStateCombat
    {
        public SegaStateCircle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
            // Only diagonal facings map to an animation; the other directions play nothing.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
