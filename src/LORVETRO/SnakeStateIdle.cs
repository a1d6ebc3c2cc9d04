/*
 * Snake idle state that also drives Tori's fear. Every half second of timeCount, MyUpdate checks
 * whether ShiLing is within 5 units and not in 被吸引. If so, it switches Tori's fear on and fires
 * the matching murmur condition. Leaving the state schedules the fear to be switched off one
 * second later.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class SnakeStateIdle : StateSequent
    {
        public SnakeStateIdle(RoleCharacter character, ERoleState roleState)
        {
            // Uses the parameterless base constructor and sets the character and state through
            // Init.
            Init(character, roleState);
        }

        public override void OnMotion()
        {
            // Maps all eight directions, unlike the diagonal-only combat states, so every facing
            // plays an idle animation.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上闲置;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下闲置;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上闲置;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下闲置;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右闲置;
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
            // Resetting timeCount to 0 limits the distance check to once per 0.5 s interval.
            if (timeCount > 0.5f)
            {
                timeCount = 0f;
                ShiLing shiLing = PlayerService.Instance.ShiLing;
                // When there is no ShiLing the check is skipped, but the interval has already been
                // reset.
                if (shiLing == null)
                {
                    return;
                }
                if (shiLing.sequentState != ERoleState.被吸引)
                {
                    if (Vector3.Distance(roleCharacter.transform.position, shiLing.transform.position) < 5f)
                    {
                        // 托莉见蛇害怕
                        PlayerService.Instance.ToriFear(true);
                        GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.托莉见蛇害怕);
                    }
                }
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            // Tori's fear is cleared 1 s after the snake leaves idle; within this state it is only
            // ever switched on.
            TimerService.Instance.RunDeday(1f, () => {
                PlayerService.Instance.ToriFear(false);
            });
        }
    }
}
