using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Sega swing skill. Only diagonal facings play a motion; any other facing plays nothing.
    /// </summary>
    public class SegaStateSwing : SegaStateCombat
    {
        public SegaStateSwing(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
