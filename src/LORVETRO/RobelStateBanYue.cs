/*
 * Robel's BanYue attack adds only a sound clip on start and a facing-dependent motion, 斜上技能5 or
 * 斜下技能5, leaving the hit logic to RobelStateCombat.
 */
namespace LORVETRO
{
    public class RobelStateBanYue : RobelStateCombat
    {
        public RobelStateBanYue(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(584u, 1f, false, EAudioType.音效);
        }
        public override void OnMotion()
        {
            // 播放表现动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能5;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能5;
                    break;
            }
            // Any direction outside the four diagonals leaves motion as None, so nothing is
            // played.
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
