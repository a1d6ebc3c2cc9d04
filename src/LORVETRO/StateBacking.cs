/*
 * A backing-off movement state. It reuses the moving state at half the character's move speed, and
 * each OnMotion picks a running motion from the character's current direction.
 */
namespace LORVETRO
{
    public class StateBacking : StateMoving
    {
        public StateBacking(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);

            // Half of GetMoveSpeed, so a speed of 6 gives 3. The value is read once at
            // construction, so later speed changes are not seen by this state.
            moveSpeed = roleCharacter.GetMoveSpeed() * 0.5f;
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // The two upper diagonals share one motion, as do the two lower diagonals and
            // left/right. A direction outside these eight leaves motion at None, and nothing is
            // played.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上奔跑;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下奔跑;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上奔跑;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下奔跑;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右奔跑;
                    break;
                default:
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1f);
            }
        }
    }
}
