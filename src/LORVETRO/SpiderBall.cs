/*
 * Ball that moves straight toward a target point each frame while time runs. On arrival it shows a
 * drop effect and hides itself, and two frames later it binds players near the landing point. It
 * has no timed expiry, so arrival is the usual end.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蜘蛛球
    /// </summary>
    public class SpiderBall : PropCharacter
    {
        Vector3 targetPos;
        float moveSpeed;
        bool arrive;

        protected override string GetModelPath()
        {
            return $"Animation\\角色\\Prop\\{CharacterName}\\model.prefab";
        }

        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
        }

        public void Shooting(Vector3 targetPos, float trackAngle, float moveSpeed)
        {
            // A zero liveTime keeps the timed hide in OnUpdate from firing; autoDestroy is also
            // never set here.
            liveTime = 0;//持续掉落
            arrive = false;
            //显示角度
            transform.localEulerAngles = new Vector3(0, 0, trackAngle + 180);
            this.moveSpeed = moveSpeed;
            this.targetPos = targetPos;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if(!FTConfig.stopTimeFlag && !arrive)
            {
                // MoveTowards never overshoots, so the ball reaches the point within the 0.05
                // threshold.
                transform.position = Vector3.MoveTowards(transform.position, targetPos, moveSpeed * Time.deltaTime);
                if(Vector3.Distance(transform.position, targetPos) < 0.05f)
                {
                    Arrive();
                }
            }
        }

        void Arrive()
        {
            arrive = true;
            var go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.SpiderBallDrop;
            go.SetActive(true);
            go.transform.position = transform.position;
            // The delay is two frames in seconds; at a FrameRate of 60 that is about 0.033 s. The
            // callback reads transform.position after the ball is hidden, and hiding does not move
            // it.
            Stars.SingletonMonoBehaviour<TimerService>.Instance.RunDeday(2f / FTConfig.FrameRate, () =>
            {
                // Every character found within 0.5 of the landing point under the PlayerBody tag
                // is put into the 束缚 state.
                var characters = FTGraphic.GetRolesInOval(transform.position, 0.5f, "PlayerBody");
                if (characters.Count > 0)
                {
                    foreach (var character in characters)
                        character.SetSequentState(ERoleState.束缚);
                }
            });
            gameObject.SetActive(false);
        }

    }
}
