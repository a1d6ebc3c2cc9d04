/*
 * Plays the governor's pound attack. OnStart adds sound clip 555 to the base start. OnMotion picks
 * EMotion.斜上技能6 for the two upward diagonals and 斜下技能6 for the downward ones. Any other direction
 * leaves the motion unplayed, and the rest of the attack is left to GovernorNormalStateCombat.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorNormalStatePound : GovernorNormalStateCombat
    {
        public GovernorNormalStatePound(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(555, 1, false, EAudioType.音效, 0);
        }

        public override void OnMotion()
        {
            var motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能6;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能6;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
