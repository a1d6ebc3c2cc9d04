/*
 * Bound sub-state for a player. It plays a bound pose for the facing and calls Idle once the
 * elapsed time passes the bound duration. ExtendState restarts that timer.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 被束缚子状态
    /// </summary>
    public class PlayerStateBound : StateSequent
    {
        private float boundTime;

        public PlayerStateBound(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            OnParam = data =>
            {
                // An empty array keeps the current duration.
                if (data.Length > 0)
                {
                    boundTime = (float)data[0];
                }
            };
        }

        public override void OnStart()
        {
            base.OnStart();
            // Each start resets the duration to 1.5 s, so a value from OnParam lasts only if it
            // arrives after OnStart.
            boundTime = 1.5f;
        }

        public void ExtendState()
        {
            // Restarts the timer: extending at 1.0 s of 1.5 keeps the player bound until 2.5 s in
            // total.
            timeCount = 0;
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上被束缚;
                    break;

                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下被束缚;
                    break;

                case EDirection.向上:
                    motion = EMotion.正上被束缚;
                    break;

                case EDirection.向下:
                    motion = EMotion.正下被束缚;
                    break;

                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右被束缚;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void MyUpdate()
        {
            base.MyUpdate();

            // The check follows base.MyUpdate, which runs first in this method.
            if (timeCount > boundTime)
            {
                Idle();
            }
        }
    }
}
