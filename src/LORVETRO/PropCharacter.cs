/*
 * Base class for short-lived props and projectiles. OnAwake loads a model prefab from a path built
 * from the prop id, reparents it under modelParent, and picks up its Animator and optional
 * PropAnima2D. Enabling the GameObject registers the prop with PropService and clears its hit set.
 * Disabling it zeroes velocity and unregisters it, so SetActive(false) is how props end and how
 * pooled ones are reset. Trigger contacts are sorted into same-camp, different-camp or
 * non-character hooks for subclasses to override. While time is stopped, only BeATK reacts; it
 * queues a shatter that runs when time resumes.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 环境道具角色类
    /// </summary>
    public class PropCharacter : Character
    {
        [Header("角色Id")]
        public EPropId propId;
        /// <summary>
        /// Seconds before an autoDestroy prop hides itself. A value of zero or less turns the timer
        /// off.
        /// </summary>
        protected float liveTime;
        protected Rigidbody2D propRigidbody;
        protected float liveTimeCount;
        /// <summary>
        /// Launch velocity computed by subclasses. TimeStop zeroes the rigidbody and writes this
        /// value back on resume.
        /// </summary>
        protected Vector3 angleSpeed;
        /// <summary>
        /// Hit data that DifferentCamp hands to the struck character. Subclass launch methods set
        /// it.
        /// </summary>
        protected BeAttackParam targetBeAttackParam;
        /// <summary>
        /// 角色击中的目标
        /// </summary>
        protected System.Collections.Generic.HashSet<int> hitTargets = new System.Collections.Generic.HashSet<int>();
        /// <summary>
        /// While false, both trigger handling and BeATK are ignored.
        /// </summary>
        protected bool validFlag = true;
        /// <summary>
        /// Non-null only between a time-stop hit and the next resume. Its presence tells
        /// TimeStop(false) to shatter the prop instead of resuming motion.
        /// </summary>
        protected GameObject stopTimeHarmEffect;
        /// <summary>
        /// The leftover effect shown on a time-stop hit. StopTimeEndHarm hides it.
        /// </summary>
        protected GameObject stopTimeHarmRemain;

        public override int CharacterId => ((int)propId);
        public override string CharacterName => propId.ToString();
        public GameObject model { get; set; }

        protected override string GetModelPath()
        {
            // CharacterName is the enum name of propId, so a prop named Foo loads
            // Animation\角色\Prop\Foo\anima2D.prefab. Most subclasses override this to load
            // model.prefab instead.
            return $"Animation\\角色\\Prop\\{CharacterName}\\anima2D.prefab";
        }

        public bool autoDestroy { get; set; }
        public PropAnima2D propAnima2D { get; set; }
        protected override void SetParam()
        {
            centerOffest = Vector3.zero;
        }

        protected override void OnAwake()
        {
            propRigidbody = GetComponent<Rigidbody2D>();
            //获取动画
            model = Stars.ResourceMgr.GetGameObject(GetModelPath());
            if (model != null)
            {
                propAnima2D = model.GetComponent<PropAnima2D>();
                animator = model.GetComponent<Animator>();
                //设置动画位置
                var scale = model.transform.localScale;
                var pos = model.transform.localPosition;
                var rot = model.transform.localEulerAngles;
                model.transform.SetParent(modelParent);
                model.transform.localPosition = pos;
                model.transform.localEulerAngles = rot;
                model.transform.localScale = scale;
                if (propAnima2D)
                {
                    // With a PropAnima2D the model handles its own setup. Otherwise the sprite
                    // renderers under this transform are shifted by roleSortingOrder.
                    propAnima2D.Init(this);
                }
                else
                {
                    //设置动画序列号
                    FTHelper.AddRenderOrder<SpriteRenderer>(transform, roleSortingOrder);
                }
            }
        }

        private void OnEnable()
        {
            // Tying registration to OnEnable/OnDisable means every pooled reuse through SetActive
            // reruns OnActive.
            OnActive();
        }
        private void OnDisable()
        {
            OnDeactive();
        }
        protected override void OnUpdate()
        {
            // Lifetime does not advance while time is stopped.
            if (!FTConfig.stopTimeFlag)
            {
                liveTimeCount += Time.deltaTime;
            }
            //存在时间消失
            if (autoDestroy && liveTime > 0 && liveTimeCount > liveTime)
            {
                // Setting -1 keeps the expiry from firing again until a subclass assigns a new
                // liveTime.
                liveTime = -1;
                gameObject.SetActive(false);
            }
        }
        protected virtual void OnActive()
        {
            hitTargets.Clear();
            liveTimeCount = 0;
            Stars.SingletonMonoBehaviour<PropService>.Instance.AddProp(this);
        }
        protected virtual void OnDeactive()
        {
            liveTimeCount = 0;
            // Clearing velocity stops a reused prop from starting with leftover motion.
            if (propRigidbody)
                propRigidbody.velocity = Vector2.zero;
            Stars.SingletonMonoBehaviour<PropService>.Instance.RemoveProp(this);
        }

        public override void TimeStop(bool isStop)
        {
            base.TimeStop(isStop);
            // On stop, animation and physics are frozen, and any earlier harm marker is cleared so
            // that only hits during this stop count.
            if (isStop)
            {
                if (animator)
                    animator.speed = 0;
                if (propRigidbody)
                    propRigidbody.velocity = Vector2.zero;
                stopTimeHarmEffect = null;
            }
            else
            {
                // On resume, a prop hit during the stop shatters instead of moving on. Otherwise
                // it gets its animation speed and angleSpeed back.
                if (stopTimeHarmEffect != null)
                {
                    StopTimeEndHarm();
                }
                else
                {
                    if (animator)
                        animator.speed = 1;
                    if (propRigidbody)
                        propRigidbody.velocity = angleSpeed;
                }
            }
        }

        /// <summary>
        /// 被减速子弹击中
        /// </summary>
        public override void BeATK(BeAttackParam beAttackParam)
        {
            // Reacts only while time is stopped, and only to the first hit per stop, because the
            // effect field is set below.
            if (!validFlag || !FTConfig.stopTimeFlag)
                return;
            if (stopTimeHarmEffect != null)
                return;
            Log($"被{beAttackParam.GetAttackerGoName()}攻击", LogType.Log);
            stopTimeHarmEffect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetBeAttackEffect(beAttackParam.effectType, modelCenter, Vector3.zero);
            stopTimeHarmEffect.SetActive(true);
            // Sends true here; StopTimeEndHarm sends false for the same hit.
            Stars.Game.Get().SendNotification("CV_TIMESTOP_HITCOUNT", true);
            HeadWord(EHeadWord.击碎, GetCenterPos() + new Vector3(0, 0.3f, 0), 0.2f);
            var effectRemain = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetTimeStopRemain(transform.position);
            effectRemain.SetActive(true);

            stopTimeHarmRemain = effectRemain;
        }

        /// <summary>
        /// Runs only from TimeStop(false) when a hit was recorded. It hides the remain, plays the
        /// release effect, restores the frozen hit effect's animator speed, vibrates the input and
        /// hides the prop.
        /// </summary>
        void StopTimeEndHarm()
        {
            stopTimeHarmRemain.SetActive(false);
            var effectShiLing = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GetBeAttackByShiLing();
            effectShiLing.transform.position = transform.position;
            effectShiLing.SetActive(true);
            Stars.Game.Get().SendNotification("CV_TIMESTOP_HITCOUNT", false);
            var effectAnimator = stopTimeHarmEffect.GetComponent<Animator>();
            if (effectAnimator != null)
            {
                effectAnimator.speed = 1;
            }
            Stars.SingletonMonoBehaviour<InputService>.Instance.Viberate();
            gameObject.SetActive(false);
        }
        protected override void HandleTriggerEnter(Collider2D collision)
        {
            // During time stop, and for untagged colliders, triggers do nothing; BeATK handles
            // that phase instead.
            if (!validFlag || FTConfig.stopTimeFlag || collision.CompareTag("Untagged"))
                return;

            var character = collision.transform.GetComponentInParent<Character>();
            // A contact counts as same camp when the collider shares this GameObject's tag, or
            // when a body tag matches the model's tag. For example, a bullet whose model is tagged
            // Player treats PlayerBody colliders as allies.
            if (collision.CompareTag(tag)
                || (collision.CompareTag("EnemyBody") && model.CompareTag("Enemy"))
                || (collision.CompareTag("PlayerBody") && model.CompareTag("Player")))//camp
            {
                // A same-camp character already in hitTargets, or a same-camp collider with no
                // Character, falls through and nothing happens; it never reaches Other.
                if (character != null && !hitTargets.Contains(character.CharacterId))
                {
                    hitTargets.Add(character.CharacterId);
                    SameCamp(character);
                    return;
                }
            }
            else if (character != null)
            {
                if (!hitTargets.Contains(character.CharacterId))
                {
                    hitTargets.Add(character.CharacterId);
                    DifferentCamp(character);
                    return;
                }
            }
            else
            {
                // Non-character colliders of another camp reach Other on every contact, since they
                // are not recorded in hitTargets.
                Other(collision.tag, collision.transform);
            }
        }

        public virtual void DifferentCamp(Character character)
        {
            // By default the target takes the stored hit and the prop disappears.
            character.BeATK(targetBeAttackParam);
            gameObject.SetActive(false);
        }

        public virtual void SameCamp(Character character) { }

        public virtual void Other(string tag, Transform obj)
        {
            // Map, Stair and Item colliders are passed through; any other tag hides the prop.
            if (tag == "Map" || tag == "Stair" || tag == "Item")
            { }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
