/*
 * Idle state for MantaHuman. On the ground it keeps the base idle motion; in the air it plays 悬停上
 * or 悬停下 depending on whether the character faces up or down.
 */
namespace LORVETRO
{
    public class MantaHumanStateIdle : StateIdle
    {
        private MantaHuman mantaHuman;

        public MantaHumanStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            this.mantaHuman = (MantaHuman)character;
        }

        public override void OnMotion()
        {
            // 如果在地面，不需要播放其他动画，保持原idle动画即可
            if (mantaHuman.isOnGround)
            {
                base.OnMotion();
                return;
            }
            // 播放表现动作
            EMotion motion = EMotion.None;
            // In the air, directions other than the four diagonals play nothing, not even the base
            // idle motion.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.悬停上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.悬停下;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
