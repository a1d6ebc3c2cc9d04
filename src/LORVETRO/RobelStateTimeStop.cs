// 罗贝尔 时停
using UnityEngine;
namespace LORVETRO
{
    /// <summary>
    /// Robel time-stop state whose OnMotion chooses a falling motion by facing: 下落上 for the up
    /// diagonals and 下落下 for the down diagonals.
    /// </summary>
    public class RobelStateTimeStop : RobelStateCombat
    {
        protected Vector3 angleMove = Vector3.zero;
        public RobelStateTimeStop(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.下落上;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.下落下;
                    break;
            }
            // Other directions leave motion as None, so no motion is played.
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
