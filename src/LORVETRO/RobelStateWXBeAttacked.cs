/*
 * Plays Robel's diagonal hit-reaction animation for the current facing, and when the sequence
 * ends, NextState hands control to the attack-recovery state 攻击后摇 instead of the default
 * transition.
 */
using UnityEngine;

namespace LORVETRO
{
    public class RobelStateWXBeAttacked : RobelStateCombat
    {
        public RobelStateWXBeAttacked(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
            // Straight facings leave None, so no animation is started for them.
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

        public override void NextState()
        {
            roleCharacter.SetSequentState(ERoleState.攻击后摇);
        }
    }
}
