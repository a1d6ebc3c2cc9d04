/*
 * Base MonoBehaviour for characters that builds their node tree during Awake and routes Unity
 * callbacks into virtual hooks. Awake first calls SetParam so subclasses can set fields such as
 * hasShadow, shadowScale, headPos or bgmId. It then fetches the SceneProxy, loads the Model prefab
 * with its Head, adds Center, CMFollow under Center and Chart, loads the Bottom prefab with its
 * shadow and collider, optionally starts a looping sound, and finally calls OnAwake. Start,
 * Update, trigger events and OnDestroy forward to OnStart, OnUpdate, HandleTriggerEnter/Exit and
 * HandleDestroy. The rest are shared helpers for logging, head words, sorting, layer highlighting
 * and timed movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

namespace LORVETRO
{
    //【角色】各类角色的基类
    public class Character : MonoBehaviour
    {
        public SceneProxy sceneProxy;

        #region 模型
        public Transform modelParent { get; set; }
        public Transform modelHead { get; set; }
        public Transform modelBottom { get; set; }
        public Transform modelCenter { get; set; }
        public Transform modelChart { get; set; }
        public Transform modelFollow { get; set; }
        /// <summary>
        /// Local position given to Head in InitRoot and the base that OffsetHead adds to; since
        /// InitRoot runs inside Awake, set it in SetParam.
        /// </summary>
        protected Vector3 headPos = Vector3.zero;

        //【图标偏移】
        protected Vector2 centerOffest = new Vector2(0, 0.5f);

        //【动画】
        protected Animator animator;

        #endregion

        #region 影子、阴影
        /// <summary>
        /// Handed to DisplayShadow at the end of InitBottom, so it only matters when hasShadow is
        /// true.
        /// </summary>
        protected bool showShadow = true;
        public Transform bottomShadow { get; set; }
        public SpriteRenderer shadowRender { get; set; }
        /// <summary>
        /// 底部的圆形碰撞判断区域
        /// </summary>
        public CircleCollider2D bottomCollider { get; set; }
        /// <summary>
        /// This flag, shadowScale, bottomColliderRadius and hasShadow are read only by InitBottom
        /// during Awake, so subclasses must set them in SetParam. When hasShadow is false the
        /// shadow child is hidden and no collider, shadow renderer or impulse source is assigned.
        /// </summary>
        protected bool isBottomColliderTrigger = true;

        protected float shadowScale = 1.0f;
        protected float bottomColliderRadius = 0.3f;
        protected bool hasShadow = false;
        #endregion

        #region 状态、属性
        //【拥有的标签】
        public string roleTag { get; set; } = "Untagged";
        //角色是否死亡
        public bool isDead { get; set; }
        //【记录时间】用于记录状态时间
        public float motionTime { get; set; } = 0;
        //【层级排序】
        public int roleSortingOrder { get; set; } = 0;
        /// <summary>
        /// Added to FTConfig.mapSortOrder in Awake to give roleSortingOrder, so a new value only
        /// counts if set in SetParam.
        /// </summary>
        public int defaultSortingOrder = 100;
        //【方向】
        public float directionX = 1.0f;
        //【专注打印】
        public bool focusLog { get; set; } = false;

        #endregion

        #region 地图上的小图标、气泡
        //小地图角色上的图标
        public GameObject miniMapIcon { get; set; }
        #endregion

        #region 声音
        //【BGM】
        protected uint bgmId;
        /// <summary>
        /// Source returned when the looping sound starts; HandleDestroy destroys its GameObject.
        /// </summary>
        protected AudioSource bgmAudio;
        #endregion

        //【震动屏幕】
        public CinemachineCollisionImpulseSource cinemachineCollisionImpulse { get; set; }

        //【高亮材质缓存】
        protected List<RenderLayerMsg> hightLightRenders;

        #region 通用方法
        protected void Awake()
        {
            // Runs before everything else so that subclass values for shadow, collider, head
            // offset, sound and sorting are in place when the nodes are built.
            SetParam();

            // Must come before InitBottom, which reads sceneProxy.CurrentTimePeriod to choose the
            // shadow alpha.
            sceneProxy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;

            //初始化Tag
            this.gameObject.tag = "Untagged";

            this.roleSortingOrder = FTConfig.mapSortOrder + this.defaultSortingOrder;

            //初始化角色的节点
            InitRoot();

            #region 动作节点
            // Center is parented to modelParent, so InitRoot has to have run first; CMFollow then
            // hangs under Center and Chart under the character root.
            GameObject centerGo = new GameObject("Center");
            modelCenter = centerGo.transform;
            modelCenter.SetParent(modelParent);
            modelCenter.localPosition = centerOffest;
            modelCenter.localScale = Vector3.one;

            //相机跟随节点
            GameObject followGo = new GameObject("CMFollow");
            modelFollow = followGo.transform;
            modelFollow.SetParent(modelCenter);
            modelFollow.localPosition = Vector3.zero;
            modelFollow.localScale = Vector3.one;

            GameObject chartGo = new GameObject("Chart");
            modelChart = chartGo.transform;
            modelChart.SetParent(this.transform);
            modelChart.localPosition = Vector3.zero;
            modelChart.localScale = Vector3.one;
            #endregion

            //注意：InitBottom必须要在所有Parent节点创建完成之后
            InitBottom();

            //BGM
            if (bgmId > 0)
            {
                // Only a bgmId above 0 plays; the clip loops at full volume percent as
                // EAudioType.音效 until HandleDestroy removes it.
                bgmAudio = Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(bgmId, 1f, true, EAudioType.音效);
            }

            // Called last, when every node, the collider and the sound already exist.
            this.OnAwake();
        }

        private void Start()
        {
            OnStart();
        }

        void Update()
        {
            OnUpdate();

        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            HandleTriggerEnter(collision);
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            HandleTriggerExit(collision);
        }

        private void OnDestroy()
        {
            HandleDestroy();
        }

        protected virtual void SetParam()
        {
            //子类重写
        }
        protected virtual void OnAwake()
        {
            //子类重写
        }
        protected virtual void OnStart()
        {
            //子类重写
        }

        protected virtual void OnUpdate()
        {
            //子类重写
        }

        protected virtual void HandleTriggerEnter(Collider2D collision)
        {
            //子类重写
        }

        protected virtual void HandleTriggerExit(Collider2D collision)
        {
            //子类重写
        }

        protected virtual void HandleDestroy()
        {
            // Overrides that skip the base call leave the looping sound object in the scene.
            if (bgmAudio)
            {
                Destroy(bgmAudio.gameObject);
            }
        }
        #endregion

        #region 子类必须继承的方法
        //【角色id】
        public virtual int CharacterId => default;
        //【角色名字】
        public virtual string CharacterName => default;
        //【获取模型路径】
        protected virtual string GetModelPath()
        {
            // For a CharacterName of Cat this gives Animation\角色\Cat\anima2D.prefab.
            string path = "Animation\\角色\\" + this.CharacterName + "\\anima2D.prefab";
            return path;
        }
        #endregion

        #region 通用方法
        //【被攻击方的方法】
        public virtual void BeATK(BeAttackParam beAttackParam) { }

        //创建交互的icon
        public virtual InteractiveEvent CreateInteractiveIcon(GameObject go, bool addEvent = true)
        {
            return null;
        }

        protected void InitRoot()
        {
            // Loads RoleParent.prefab under this transform as Model; modelParent later parents
            // Center and supplies the position for VibrateScreen.
            GameObject parentGo = Stars.ResourceMgr.GetGameObject("Prefabs\\Characters\\RoleParent.prefab", this.transform, "Model");
            modelParent = parentGo.transform;

            this.modelHead = FTHelper.FindChildNode(parentGo, "Head");
            this.modelHead.localPosition = this.headPos;

            // The Head sprite is shown only when FTConfig.chartEnable is set.
            this.modelHead.GetComponent<SpriteRenderer>().enabled = FTConfig.chartEnable;
        }

        protected void InitBottom()
        {
            GameObject bottomGo = Stars.ResourceMgr.GetGameObject("Prefabs\\Characters\\RoleBottom.prefab", this.transform, "Bottom");
            modelBottom = bottomGo.transform;
            // The shadow child is looked up whether or not it is used, then either configured or
            // deactivated.
            Transform shadowTrans = FTHelper.FindChildNode(bottomGo, "影子");

            if (hasShadow)
            {
                bottomShadow = shadowTrans;
                bottomShadow.localScale = Vector3.one * shadowScale;

                //碰撞范围
                bottomCollider = this.bottomShadow.GetComponent<CircleCollider2D>();
                // The collider sits on the shadow object and takes its trigger flag, radius and
                // tag from fields that SetParam may have changed.
                this.bottomCollider.isTrigger = this.isBottomColliderTrigger;
                this.bottomCollider.radius = this.bottomColliderRadius;
                this.bottomCollider.tag = this.roleTag;

                //震动墙面
                this.cinemachineCollisionImpulse = bottomShadow.GetComponent<CinemachineCollisionImpulseSource>();

                //阴影颜色
                float alpha = 1f;

                EGameMap scene = MapMgr.nowMapId;
                // Alpha drops from 1 to 0.8 only on town outdoor, island or bamboo forest maps
                // during ETimePeriod.夜晚.
                if (FTHelper.IsTownOutdoor(scene) || FTHelper.IsIsland(scene) || FTHelper.IsBambooForest(scene))
                {
                    if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                    {
                        alpha = 0.8f;
                    }
                }

                shadowRender = bottomShadow.GetComponent<SpriteRenderer>();
                // The prefab's own order is shifted by FTConfig.mapSortOrder, the same base used
                // for roleSortingOrder.
                shadowRender.sortingOrder = shadowRender.sortingOrder + FTConfig.mapSortOrder;
                shadowRender.color = new Color(1, 1, 1, alpha);

                this.DisplayShadow(this.showShadow);
            }
            else
            {
                shadowTrans.gameObject.SetActive(false);
            }
        }

        public void DisplayShadow(bool flag)
        {
            // Does nothing when no shadow renderer was set up, as when hasShadow is false.
            if (shadowRender)
            {
                shadowRender.enabled = flag;
            }
        }

        //【角色死亡】默认立刻执行死亡
        public virtual void Die(int attackerId = 0)
        {
            // Later calls return early, so the death is flagged and logged only once.
            if (this.isDead)
            {
                return;
            }

            this.isDead = true;
            this.Log("死亡，死于" + FTHelper.GetCharacterName(attackerId), LogType.Log);
        }

        //【播放动作】设定anime3D动作
        public virtual void PlayMotion(EMotion state, float speed = 1f)
        {
            this.LogDebug("anima2D动作：" + ((int)state).ToString());

            // This class never assigns animator, so the call only logs unless a subclass sets it;
            // otherwise the motion goes into the integer parameter EMotion.
            if (this.animator != null)
            {
                this.animator.SetInteger("EMotion", (int)state);
                this.animator.speed = speed;
            }
        }

        //【偏移头上的节点】
        public void OffsetHead(Vector3 offset)
        {
            if (modelHead)
            {
                // The horizontal offset is mirrored by facing: with directionX 1, an offset of
                // (0.2, 0.1) puts Head at headPos + (-0.2, 0.1).
                offset.x *= -this.directionX;
                modelHead.localPosition = this.headPos + offset;
            }
        }

        //子类继承  获取气泡位置
        public virtual Vector3 GetTipPos()
        {
            return this.modelHead.position;
        }

        //获取中心点位置
        public Vector3 GetCenterPos()
        {
            return this.modelCenter.position;
        }

        //震动屏幕
        public void VibrateScreen(Vector3 directionRange)
        {
            if (cinemachineCollisionImpulse)
            {
                // The impulse starts at the model's world position and uses directionRange as its
                // velocity.
                cinemachineCollisionImpulse.GenerateImpulseAt(this.modelParent.position, directionRange);
            }
        }
        //显示词语
        public void HeadWord(EHeadWord headWord)
        {
            // The random offset is -0.3 to 0.3 sideways and 0 to 0.3 upward from Head.
            Vector3 offset = new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(0, 0.3f));
            this.HeadWord(headWord, this.modelHead, offset);
        }

        public void HeadWord(EHeadWord headWord, Vector3 pos, float scale = 0.2f)
        {
            // The word gets no follow target, then is placed at pos and scaled uniformly, 0.2 by
            // default.
            GameObject go = this.HeadWord(headWord, null, Vector3.zero);
            go.transform.position = pos;
            go.transform.localScale = Vector3.one * scale;
        }

        public GameObject HeadWord(EHeadWord headWord, Transform followTrans, Vector3 posOffset)
        {
            // The word object comes from GoCacheService, is activated, gets a FollowTarget if it
            // lacks one, and shows the requested word.
            GameObject go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.HeadWord;
            go.SetActive(true);
            go.transform.GetOrAddComponent<FollowTarget>().Init(followTrans, posOffset);
            go.GetComponent<FTWord>().Show(headWord);
            return go;
        }

        //【时间停止】
        public virtual void TimeStop(bool isStop)
        {
            // Only SpriteArrayAnimation components on active objects are found, since inactive
            // children are not included in this lookup.
            SpriteArrayAnimation[] arrays = this.GetComponentsInChildren<SpriteArrayAnimation>();
            foreach (var item in arrays)
            {
                item.stop = isStop;
            }
        }

        //【关闭碰撞体的检测】
        public virtual void EnableCollider(bool flag)
        {
            if (this.bottomCollider != null)
                this.bottomCollider.enabled = flag;
        }

        //获取碰撞体的位置
        public virtual Vector3 GetColliderPos()
        {
            return this.transform.position;
        }

        //获取半径
        public virtual float GetColliderRadius(bool hasSpace = false)
        {
            // With hasSpace the radius shrinks by 0.03, so 0.3 becomes 0.27; without a collider
            // the result is 0.
            if (this.bottomCollider != null)
            {
                if (hasSpace)
                {
                    return this.bottomCollider.radius - 0.03f;
                }
                else
                {
                    return this.bottomCollider.radius;
                }
            }
            return 0.0f;
        }

        //【动态设置层级】
        public void SetSpriteOrder(Transform parent, int orderOffset)
        {
            // Every SpriteRenderer under parent gets roleSortingOrder plus the offset, e.g. offset
            // 2 yields mapSortOrder + 102 with the default of 100.
            FTHelper.SetRenderOrder<SpriteRenderer>(parent, this.roleSortingOrder + orderOffset);
        }

        //【打印】
        public void Log(string info, LogType logType = LogType.Log)
        {
            // focusLog raises every message to Error; the object name is prefixed with no
            // separator.
            if (this.focusLog)
            {
                logType = LogType.Error;
            }
            Stars.SingletonMonoBehaviour<LogOutService>.Instance.LogInfo(this.gameObject.name + info, logType);
        }

        public void LogDebug(string info)
        {
            // With focusLog the message is sent as an Error through LogInfo instead of the debug
            // channel.
            if (this.focusLog)
            {
                Stars.SingletonMonoBehaviour<LogOutService>.Instance.LogInfo(this.gameObject.name + info, LogType.Error);
            }
            else
            {
                Stars.SingletonMonoBehaviour<LogOutService>.Instance.LogDebug(this.gameObject.name + info);
            }
        }

        //移动到指定位置
        public void UniformToTarget(Vector3 target, float moveTime)
        {
            // Speed is distance over time: 4 units in 2 seconds gives 2 units per second. moveTime
            // must be above 0.
            float speed = Vector3.Distance(this.transform.position, target) / moveTime;
            StartCoroutine(IEUniform(target, speed, moveTime));
        }

        protected virtual IEnumerator IEUniform(Vector3 target, float speed, float moveTime)
        {
            float timeCount = 0;
            // Each frame moves at most speed × deltaTime and MoveTowards never overshoots, so the
            // object rests on the target once reached; the loop ends when elapsed time passes
            // moveTime.
            while (timeCount <= moveTime)
            {
                this.transform.position = Vector3.MoveTowards(this.transform.position, target, speed * Time.deltaTime);
                yield return null;
                timeCount += Time.deltaTime;
            }
        }
        #endregion
        protected virtual void InitHightLight()
        {
            this.hightLightRenders = new List<RenderLayerMsg>();
            // Includes inactive renderers and records each one's current layer, which RecoverLayer
            // restores later.
            SpriteRenderer[] renders = this.transform.GetComponentsInChildren<SpriteRenderer>(true);
            foreach (var item in renders)
            {
                RenderLayerMsg msg = new RenderLayerMsg();
                msg.go = item.gameObject;
                msg.layer = item.gameObject.layer;
                this.hightLightRenders.Add(msg);
            }
        }

        public void HightLightLayer(string layerName)
        {
            // The snapshot is taken on first use only, so renderers added later are not switched,
            // and the layers restored are those seen at that moment.
            if (this.hightLightRenders == null)
            {
                this.InitHightLight();
            }
            if (this.hightLightRenders != null)
            {
                int layer = LayerMask.NameToLayer(layerName);
                foreach (var item in this.hightLightRenders)
                {
                    item.SetLayer(layer);
                }
            }
        }

        public void RecoverLayer()
        {
            // There is nothing to restore if HightLightLayer was never called.
            if (this.hightLightRenders != null)
            {
                foreach (var item in this.hightLightRenders)
                {
                    item.Recover();
                }
            }
        }

        /// <summary>
        /// Pairs a renderer's GameObject with the layer it had when captured; both methods skip
        /// objects that have been destroyed.
        /// </summary>
        public class RenderLayerMsg
        {
            public GameObject go;
            public int layer;

            public void Recover()
            {
                if (this.go != null)
                {
                    this.go.layer = this.layer;
                }
            }
            public void SetLayer(int layer)
            {
                if (this.go != null)
                {
                    this.go.layer = layer;
                }
            }
        }
    }
}
