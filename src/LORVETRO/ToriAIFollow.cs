/*
 * Extends following with random murmurs and scene-dependent follow tuning. It announces the 随行
 * state when it starts.
 */
using UnityEngine;
namespace LORVETRO
{
    public class ToriAIFollow : AIFollow
    {
        float murmurInterval;
        float murmurTimer;
        int faceCount;
        public ToriAIFollow(RoleCharacter roleCharacter) : base(roleCharacter)
        {
            // The murmur interval comes from the table service. moveInterval starts at 0.1, the
            // non-movie value used by Follow.
            murmurInterval = Stars.SingletonMonoBehaviour<TableService>.Instance.GetMurMurInterval();
            moveInterval = 0.1f;
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.Game.Get().SendNotification("CV_SHILING_STATE", EToriState.随行);
        }
        public override void MyUpdate()
        {
            base.MyUpdate();
            // At every murmurInterval the timer restarts and a 50% roll plays a random murmur. The
            // roll only happens while the player is controllable, and a null murmur is skipped.
            murmurTimer += Time.deltaTime;
            if (murmurTimer >= murmurInterval)
            {
                murmurTimer = 0;
                if (UnityEngine.Random.Range(0, 100) < 50 && FTConfig.IsPlayerControllable)
                {
                    MurmurInfo murmurInfo = GameFacade.GetDialogueMgr().GetMurmurRandom();
                    if (murmurInfo != null)
                    {
                        aiRole.PlayMurmur(murmurInfo, 0);
                    }
                }
            }
        }

        protected override void Follow(Character followCharacter)
        {
            // A busy role stops following and drops to 静止 instead of being moved.
            if (!aiRole.IsFree())
            {
                aiRole.SetAI(EAIState.静止);
                return;
            }
            if (faceCount > 5)
            {
                faceCount = 0;
                FaceSid();
            }
            // During movies, moves are issued every frame and the detect distance is halved.
            // Outside movies they are throttled to 0.1 seconds at full detect distance.
            if (FTConfig.IsMovieRunning)
            {
                moveInterval = 0f;
                detectDistanceScale = 0.5f;
            }
            else
            {
                moveInterval = 0.1f;
                detectDistanceScale = 1f;
            }
            // This is applied after the movie settings, so an active elevator overrides the detect
            // scale to 0 and halves the stop distance.
            if (FTConfig.elevatorActive)
            {
                stopDistanceScale = 0.5f;
                detectDistanceScale = 0f;
            }
            else
            {
                stopDistanceScale = 1f;
            }
            base.Follow(followCharacter);
        }

        public void FaceSid()
        {
            // Facing the hero is skipped while time is stopped, while woodenChild is set, or while
            // an attack target exists.
            if (FTConfig.stopTimeFlag || aiRole.woodenChild || aiRole.ATKTarget != null)
            {
                return;
            }
            aiRole.FaceToCharacter(Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero);
        }
    }
}
