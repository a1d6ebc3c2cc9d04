// 悬浮状态
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// Float state for MantaHuman that only chooses a hover motion by facing: 悬浮上 for the up
    /// diagonals and 悬浮下 for the down diagonals.
    /// </summary>
    public class MantaHumanStateFloat : StateSequent
    {
        private MantaHuman mantaHuman;
        public MantaHumanStateFloat(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            this.mantaHuman = (MantaHuman)character;
        }
        public override void OnMotion()
        {
            // 播放表现动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.悬浮上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.悬浮下;
                    break;
            }
            // Directions outside the four diagonals leave motion as None, so PlayMotion is not
            // called.
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
