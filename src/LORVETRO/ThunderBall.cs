/*
 * Lightning ball with three modes, each started by one of its public methods. Shooting fires it in
 * a straight line after a 0.1 s delay. Tracking chases a target whose position is refreshed every
 * 0.5 s. Protecting slides it from a sender to a target over 2 s, absorbs hits while growing, and
 * finally explodes. OnActive clears every mode and makes the ball untouchable until one of them is
 * started. Outside protect mode it explodes on players; in protect mode it shields the 总督__普通 role
 * on contact.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 大祭司雷球
    /// </summary>
    public class ThunderBall : PropCharacter
    {
        float moveSpeed;
        /// <summary>
        /// Base particle scale in protect mode; each absorbed hit adds 0.1.
        /// </summary>
        float defaultScale = 0.6f;//3级
        bool allowTracking;
        Transform trackTarget;
        /// <summary>
        /// Seconds between refreshes of the tracked position; in between, the ball heads to the
        /// last known point.
        /// </summary>
        float trackTimeInterval = 0.5f;
        float updateTrackTime;
        Vector3 trackTargetPos;
        bool lineMoving;
        /// <summary>
        /// Seconds the protect-mode slide takes from sender to target.
        /// </summary>
        float lineMovingTimeMax = 2;
        float lineMovingTime;
        Transform protectSendor;
        bool protectFlag;
        int protectCount;
        /// <summary>
        /// Number of hits protect mode absorbs; the hit that brings protectCount up to this value
        /// explodes the ball.
        /// </summary>
        int protectMax;

        protected override string GetModelPath()
        {
            return $"Animation\\角色\\Prop\\{CharacterName}\\model.prefab";
        }

        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            autoDestroy = true;
        }

        protected override void OnActive()
        {
            base.OnActive();
            // A long lifetime keeps the ball alive until a launch method sets the real one.
            liveTime = 1000;
            validFlag = false;//创建雷球时不能碰
            protectFlag = false;
            allowTracking = false;//创建时不能移动
            lineMoving = false;
            protectCount = 0;
        }

        /// <summary>
        /// 执行器射弹
        /// </summary>
        /// <param name="trackAngle">角度</param>
        /// <param name="speed">速度</param>
        /// <param name="time">时间</param>
        public void Shooting(float trackAngle, float speed, float time, BeAttackParam _beAttackParam)
        {
            liveTime = time;
            targetBeAttackParam = _beAttackParam;

            // Neither velocity nor validFlag is applied until the delayed coroutine runs.
            angleSpeed = Quaternion.Euler(0, 0, trackAngle) * Vector3.right * speed;
            StartCoroutine(IEShooting());
        }
        System.Collections.IEnumerator IEShooting()
        {
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.1f);
            propRigidbody.velocity = angleSpeed;
            validFlag = true;
        }

        /// <summary>
        /// 执行器射弹
        /// </summary>
        /// <param name="target">目标</param>
        /// <param name="speed">速度</param>
        /// <param name="time">时间</param>
        public void Tracking(Transform target, float speed, float time, BeAttackParam _beAttackParam)
        {
            // Tracking moves the ball through its transform, leaving rigidbody velocity untouched.
            allowTracking = true;
            validFlag = true;

            moveSpeed = speed;
            liveTime = time;
            targetBeAttackParam = _beAttackParam;
            trackTarget = target;
            // The first target position is captured now, so the ball moves before the first
            // refresh.
            trackTargetPos = trackTarget.position;
            updateTrackTime = 0;
        }
        /// <summary>
        /// 执行器保护
        /// </summary>
        /// <param name="target">目标</param>
        public void Protecting(Transform target, Transform sendor, int timeMax)
        {
            lineMoving = true;
            validFlag = true;
            protectFlag = true;
            protectSendor = sendor;
            trackTarget = target;
            protectMax = timeMax;
            lineMovingTime = 0;
            // Size is reset to defaultScale whenever protect mode starts.
            transform.GetOrAddComponent<ParticleSize>().Init(defaultScale);
        }



        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!FTConfig.stopTimeFlag)
            {
                if (allowTracking)
                {
                    // Example: with the 0.5 s interval, the target is re-read on the first frame
                    // after more than 0.5 s has passed.
                    updateTrackTime += Time.deltaTime;
                    if (updateTrackTime > trackTimeInterval)
                    {
                        updateTrackTime = 0;
                        trackTargetPos = trackTarget.position;
                    }
                    // The ball moves at most moveSpeed × deltaTime per frame and never overshoots
                    // the stored point.
                    transform.position = Vector3.MoveTowards(transform.position, trackTargetPos, moveSpeed * Time.deltaTime);
                }
                if (lineMoving)
                {
                    lineMovingTime += Time.deltaTime;
                    if (lineMovingTime < lineMovingTimeMax)
                    {
                        // Both endpoints are re-read every frame. At 1 s the ball sits midway
                        // between sender and target; after 2 s it stops updating and stays where
                        // it was.
                        transform.position = Vector3.Lerp(protectSendor.position, trackTarget.position, lineMovingTime / lineMovingTimeMax);
                    }
                }
            }
        }

        void Explode()
        {
            var go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeThunderBall;
            go.transform.position = transform.position;
            go.SetActive(true);
        }

        public override void DifferentCamp(Character character)
        {
            if (protectFlag)
            {
                //阻止对敌造成伤害               
            }
            else
            {
                // Contacts with non-players of another camp are ignored, although their ids still
                // enter hitTargets.
                if (FTHelper.IsPlayer(character.CharacterId))
                {
                    Explode();
                    base.DifferentCamp(character);
                }
            }
        }
        public override void SameCamp(Character character)
        {
            if (protectFlag)
            {
                // Other same-camp characters get nothing, and the ball stays.
                if (character.CharacterId == (int)ERoleId.总督__普通)
                {
                    var governor = (GovernorNormal)character;
                    governor.AddShield();
                    gameObject.SetActive(false);
                }
            }
        }

        public override void BeATK(BeAttackParam beAttackParam)
        {
            if (protectFlag)
            {
                //保护模式
                protectCount++;
                // Example with protectMax 3: hits 1 and 2 grow the scale to 0.7 and 0.8, and hit 3
                // explodes the ball. With protectMax 1, the first hit explodes it.
                if (protectCount < protectMax)
                {
                    var go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetBeAttackEffect(beAttackParam.effectType, modelParent, Vector3.zero);
                    go.SetActive(true);
                    //提升缩放
                    float scale = defaultScale + protectCount * 0.1f;
                    transform.GetOrAddComponent<ParticleSize>().Init(scale);
                }
                else
                {
                    Explode();
                    // Ending protect mode sends EnemyService's mantaHuman back to idle.
                    Stars.SingletonMonoBehaviour<EnemyService>.Instance.mantaHuman.StartIdle(EDirection.None);
                    gameObject.SetActive(false);
                }
            }
            else
            {
                // Outside protect mode, the base time-stop shatter applies.
                base.BeATK(beAttackParam);
            }
        }
    }
}
