/*
 * Runs a 2D role in a Unity scene. It loads and mirrors the sprite model, drives one sequential
 * state plus a list of concurrent states every frame, switches AI behaviours, and turns hit
 * detection into damage. States and AI behaviours are looked up in registries filled through
 * AddStateSequent and AddAI, and are built on demand when missing. OnAwake loads the model, and
 * OnStart then initialises attributes, facing, the idle state and AI, in that order. An attack
 * typically flows from RayGroupAtkRange to AttackHarm, then CalculateHarm, BeATK on each target,
 * and finally HandleAttackHarm. Many hooks are empty or return zero here, so subclasses supply HP,
 * attack values, buffs and AI.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// Base role built on Character. Subclasses fill the state and AI registries and override the
    /// virtual hooks for stats, HP and buffs.
    /// </summary>
    public class RoleCharacter : Character
    {
        /// <summary>
        /// Registry of sequential states keyed by ERoleState. Dictionary.Add throws on a duplicate
        /// key, so each state can be registered only once. GetOrCreateState looks here first.
        /// Cooldown ticking, CheckAttackCD, SetAttackCD, ClearAttackCD and HandleDestroy reach only
        /// the states stored here.
        /// </summary>
        protected Dictionary<ERoleState, StateSequent> stateSequentDic = new Dictionary<ERoleState, StateSequent>();
        /// <summary>
        /// States that run alongside the sequential one. OnUpdate ticks every entry each frame. In
        /// this class only AddStateConcurrent puts entries here.
        /// </summary>
        protected List<StateConcurrent> stateConcurrentList = new List<StateConcurrent>();
        /// <summary>
        /// AI behaviours registered through AddAI. SetAI falls back to AIBehaviour.Init for any key
        /// not found here and does not store the result.
        /// </summary>
        private Dictionary<EAIState, AIBehaviour> aiDic = new Dictionary<EAIState, AIBehaviour>();

        /// <summary>
        /// Tag written onto the loaded model GameObject in OnAwake, so a different value must be
        /// set before OnAwake runs.
        /// </summary>
        public string modelTag
        {
            get;
            set;
        } = "Untagged";
        /// <summary>
        /// Facing applied in OnStart through SetDirection.
        /// </summary>
        public EDirection defaultDirection;
        /// <summary>
        /// Last direction accepted by SetDirection. A request equal to this value is ignored,
        /// including the model scale update.
        /// </summary>
        public EDirection currentDirection;
        public EModelPosture modelPosture;
        /// <summary>
        /// Enum of the running sequential state. SetSequentState, ForbiddenStateChange and the Is*
        /// checks compare against it.
        /// </summary>
        public ERoleState sequentState;
        /// <summary>
        /// Handler for sequentState. GetOrCreateState overwrites it while SetSequentState runs.
        /// </summary>
        public StateSequent sequentStateHandler;
        public AIBehaviour aiBehaviour;
        public EAIState aiState;
        public AIPolicy aiPolicy;
        /// <summary>
        /// Not read in this class.
        /// </summary>
        public bool allowControl = false;
        public bool invincible = false;
        /// <summary>
        /// When true, OnUpdate still ticks states and cooldowns but skips the AI policy.
        /// </summary>
        public bool woodenChild = false;
        public bool lastHitFlag = false;
        /// <summary>
        /// When true, OnStart enters the idle state. Subclasses can clear it to choose their own
        /// first state.
        /// </summary>
        protected bool setInitState = true;
        public ERoleState lastSkill;
        // 动画路径
        public RoleAnima2D roleAnima2D
        {
            get;
            set;
        }
        // 角色最后攻击目标
        public List<Character> lastATKTarget
        {
            get;
            set;
        }
        // 角色攻击目标
        public Character ATKTarget = null;
        public Character SupportTarget = null;
        // 角色跟随目标
        public Character followRole = null;
        // 锁定表情状态
        private GameObject expressTalking = null;
        public UIGrid headGrid
        {
            get;
            set;
        }
        public GameObject interactiveIcon
        {
            get;
            set;
        }
        /// <summary>
        /// Throws if stateEnum is already registered. Virtual so subclasses can hook registration.
        /// </summary>
        public virtual void AddStateSequent(ERoleState stateEnum, StateSequent state)
        {
            stateSequentDic.Add(stateEnum, state);
        }
        public void AddStateConcurrent(StateConcurrent state)
        {
            stateConcurrentList.Add(state);
        }
        /// <summary>
        /// The Contains check makes removing an absent state a no-op.
        /// </summary>
        public void RemoveStateConcurrent(StateConcurrent state)
        {
            if (stateConcurrentList.Contains(state))
            {
                stateConcurrentList.Remove(state);
            }
        }
        /// <summary>
        /// Throws on a duplicate key, like AddStateSequent.
        /// </summary>
        public void AddAI(EAIState EAIBehaviour, AIBehaviour AIBehaviour)
        {
            aiDic.Add(EAIBehaviour, AIBehaviour);
        }

        #region-> 角色移动相关属性
        /// <summary>
        /// Set by PathMoving just before the movement state starts. pathIndex restarts at 0 and
        /// pathTarget holds the last point.
        /// </summary>
        public List<Vector3> pathPoints
        {
            get;
            set;
        }
        public Vector3 pathTarget
        {
            get;
            set;
        }

        public int pathIndex
        {
            get;
            set;
        }
        #endregion
        #region-> 角色武器属性
        public WeaponConfig weaponConfigBasic
        {
            get;
            set;
        }
        public WeaponInfo weaponInfoBasic
        {
            get;
            set;
        }
        public WeaponConfig weaponConfigRefit
        {
            get;
            set;
        }
        public WeaponInfo weaponInfoRefit
        {
            get;
            set;
        }
        #endregion

        #region-> Unity回调
        /// <summary>
        /// Per-frame order: the sequential state, then skill cooldowns, then the concurrent states,
        /// and the AI last. Cooldowns and states keep running while the AI is gated off.
        /// </summary>
        protected override void OnUpdate()
        {
            if (sequentStateHandler != null)
            {
                sequentStateHandler.MyUpdate();
            }
            CheckAttackCD();
            // Iterates a copy, so a concurrent state may remove itself or add another during
            // MyUpdate without breaking the enumeration of the live list.
            foreach (var item in stateConcurrentList.ToArray())
            {
                item.MyUpdate();
            }
            // The AI pauses while the map is invalid, the role is a wooden child, or global time
            // is stopped. Everything above this line still runs in those cases.
            if (!MapMgr.MapIsValid || woodenChild || FTConfig.stopTimeFlag)
            {
                return;
            }
            // 角色AI处理
            if (aiPolicy != null)
            {
                aiPolicy.Update();
            }
        }

        // 创建角色
        protected override void OnAwake()
        {
            Log("创建", LogType.Log);
            // The head grid and interactive icon exist only when a head anchor is set. headGrid
            // stays null otherwise, and ShowExpress relies on it for non-talking expressions.
            if (modelHead)
            {
                GameObject go = ResourceMgr.GetGameObject("Prefabs\\UI\\HeadGrid.prefab", modelHead, null, true);
                headGrid = go.GetComponent<UIGrid>();

                interactiveIcon = ResourceMgr.GetGameObject("Animation\\UI\\提示\\Interactive4Name.prefab", modelHead, "InteractiveIcon", false);
                // The prefab is shrunk to 0.005 of its authored scale under the head anchor.
                interactiveIcon.transform.localScale = Vector3.one * 0.005f;
            }
            //创角色动画
            GameObject goRole = ResourceMgr.GetGameObject(GetModelPath(), null, null, true);
            if (goRole != null)
            {
                // SetParent keeps world position by default and so rewrites the local values. The
                // prefab's own local position and scale are saved first and restored after
                // parenting, and the rotation is reset.
                Vector3 scale = goRole.transform.localScale;
                Vector3 v3 = goRole.transform.localPosition;
                goRole.transform.SetParent(modelParent);
                goRole.transform.localPosition = v3;
                goRole.transform.localEulerAngles = Vector3.zero;
                goRole.transform.localScale = scale;
                goRole.tag = modelTag;
                // roleAnima2D stays null if the model failed to load. PlayAnima2D and SetDirection
                // check for that; EnableCollider, InitHightLight and the buff colour methods read
                // it directly.
                roleAnima2D = goRole.GetComponent<RoleAnima2D>();
            }
            // 地图小图标只有角色调用
            CreateMiniMapIcon();
        }
        /// <summary>
        /// Runs after OnAwake, so roleAnima2D is already set when it is initialised with this role.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            InitAttribute();
            if (roleAnima2D != null)
            {
                roleAnima2D.Init(this);
            }
            // If currentDirection already equals defaultDirection, SetDirection returns false and
            // the model scale is not touched.
            SetDirection(defaultDirection);
            if (setInitState)
            {
                StartIdle();
            }
            // With FTConfig.forbiddenAI set, InitAI and the policy's OnStart never run for this
            // role, though a policy assigned elsewhere is still updated in OnUpdate.
            if (FTConfig.forbiddenAI == false)
            {
                InitAI();
                if (aiPolicy != null)
                {
                    aiPolicy.OnStart();
                }
            }
        }
        /// <summary>
        /// Stops every buff colour loop and resets the sprite to white, so a disabled role does not
        /// keep a tint left mid-cycle.
        /// </summary>
        private void OnDisable()
        {
            BuffColorClear();
        }
        #endregion
        #region-> 虚函数
        protected virtual void InitAttribute()
        {
        }
        protected virtual void InitAI()
        {
        }
        protected virtual void CreateMiniMapIcon()
        {
        }
        /// <summary>
        /// Re-lays out the icons under the head grid. ShowExpress calls it after adding a
        /// non-talking expression.
        /// </summary>
        public void ResortHeadGrid()
        {
            if (headGrid)
            {
                headGrid.Reposition();
            }
        }
        #endregion
        #region-> 启用关闭角色
        /// <summary>
        /// Disables the model's own collider along with the base colliders.
        /// </summary>
        public override void EnableCollider(bool flag)
        {
            base.EnableCollider(flag);
            if (roleAnima2D.modelCollider != null)
            {
                roleAnima2D.modelCollider.enabled = flag;
            }
        }
        #endregion

        #region-> 高亮
        /// <summary>
        /// Records every SpriteRenderer under the model, inactive ones included through the true
        /// argument, with the layer it has now. The list is rebuilt on each call.
        /// </summary>
        protected override void InitHightLight()
        {
            hightLightRenders = new List<RenderLayerMsg>();
            SpriteRenderer[] renders = roleAnima2D.GetComponentsInChildren<SpriteRenderer>(true);
            //模型
            for (int i = 0; i < renders.Length; i++)
            {
                RenderLayerMsg info = new RenderLayerMsg();
                info.go = renders[i].gameObject;
                info.layer = renders[i].gameObject.layer;
                hightLightRenders.Add(info);
            }
        }
        #endregion

        #region-> 角色销毁回调
        /// <summary>
        /// Lets each registered sequential state clean up. States built by CreateSequentState but
        /// never registered are not reached here.
        /// </summary>
        protected override void HandleDestroy()
        {
            base.HandleDestroy();
            foreach (var item in stateSequentDic.Values)
            {
                item.OnDestroy();
            }
        }
        #endregion

        #region-> 角色状态
        // 设置状态
        public virtual void SetSequentState(ERoleState state, params object[] data)
        {
            if (state == sequentState)
            {
                return;
            }
            // Subclasses extend the rules. The base version blocks every change after death and
            // limits what can follow the states it names.
            if (ForbiddenStateChange(state))
            {
                return;
            }
            // The old handler is stopped before the new one is looked up.
            if (sequentStateHandler != null)
            {
                sequentStateHandler.OnStop();
            }
            // This call writes the new handler into sequentStateHandler.
            GetOrCreateState(state, data);
            if (sequentStateHandler == null)
            {
                Debug.LogError($"{state.ToString()}状态没有实例");
                return;
            }
            //上个状态
            sequentStateHandler.lastState = sequentState;
            //当前状态
            sequentState = state;
            //触发状态
            sequentStateHandler.OnStart();
            // OnParam is optional, so states that take no data can leave it unset.
            sequentStateHandler.OnParam?.Invoke(data);
            sequentStateHandler.OnMotion();
        }
        /// <summary>
        /// Registered states win. Otherwise a new instance is built, and it is not stored, so each
        /// later switch to that state builds another one.
        /// </summary>
        protected virtual void GetOrCreateState(ERoleState state, params object[] data)
        {
            // TryGetValue assigns null through the out parameter when the key is missing, which
            // triggers the fallback below.
            stateSequentDic.TryGetValue(state, out sequentStateHandler);
            if (sequentStateHandler == null)
            {
                sequentStateHandler = CreateSequentState(state);
            }
        }
        /// <summary>
        /// Default factory. The skill states map to the EnemyStateSkill classes. Any other
        /// ERoleState returns null, and SetSequentState logs that as an error.
        /// </summary>
        protected virtual StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置:
                    return new StateIdle(this, state);
                case ERoleState.行走:
                    return new StateWalking(this, state);
                case ERoleState.奔跑:
                    return new StateRunning(this, state);
                case ERoleState.倒退:
                    return new StateBacking(this, state);
                case ERoleState.技能1:
                    return new EnemyStateSkill1(this, state);
                case ERoleState.技能2:
                    return new EnemyStateSkill2(this, state);
                case ERoleState.技能3:
                    return new EnemyStateSkill3(this, state);
                case ERoleState.技能4:
                    return new EnemyStateSkill4(this, state);
                case ERoleState.技能5:
                    return new EnemyStateSkill5(this, state);
                case ERoleState.被攻击:
                    return new StateBeAttack(this, state);
                case ERoleState.眩晕:
                    return new StateDizzy(this, state);
                case ERoleState.死亡:
                    return new StateDead(this, state);
                case ERoleState.出场:
                    return new StateAppear(this, state);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Base version has no concurrent states, so SetConcurrentState only logs an error unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual StateConcurrent CreateConcurrentState(ERoleState state)
        {
            return null;
        }
        /// <summary>
        /// Builds a new concurrent state on every call, then runs OnStart and OnParam. It does not
        /// add the state to stateConcurrentList, so OnUpdate ticks it only if it is added through
        /// AddStateConcurrent.
        /// </summary>
        public virtual void SetConcurrentState(ERoleState state, params object[] data)
        {
            StateConcurrent stateConcurrent = CreateConcurrentState(state);
            if (stateConcurrent == null)
            {
                Debug.LogError($"{state.ToString()}状态没有实例");
                return;
            }
            stateConcurrent.OnStart();
            stateConcurrent.OnParam?.Invoke(data);
        }
        #endregion
        #region-> AI行为机制
        /// <summary>
        /// EAIState.无 ends and clears the current behaviour and always succeeds. Any other value is
        /// ignored if it is already active. Otherwise the old behaviour ends before the new one is
        /// fetched from aiDic or built through AIBehaviour.Init, and then OnStart and OnEnable with
        /// data run.
        /// </summary>
        public void SetAI(EAIState behaviour, params object[] data)
        {
            if (behaviour == EAIState.无)
            {
                if (aiBehaviour != null)
                {
                    aiBehaviour.OnEnd();
                }
                aiBehaviour = null;
                aiState = EAIState.无;
                return;
            }
            if (aiState == behaviour)
            {
                return;
            }
            if (aiBehaviour != null)
            {
                aiBehaviour.OnEnd();
            }
            // TryGetValue sets aiBehaviour to null when the key is missing, so the fallback below
            // runs.
            aiDic.TryGetValue(behaviour, out aiBehaviour);
            if (aiBehaviour == null)
            {
                aiBehaviour = AIBehaviour.Init(this, behaviour);
            }
            if (aiBehaviour == null)
            {
                Debug.LogError($"{behaviour.ToString()}状态没有实例");
                return;
            }
            Log($"切换到AI状态-{behaviour.ToString()}", LogType.Log);
            //当前状态
            aiState = behaviour;
            //触发状态
            aiBehaviour.OnStart();
            aiBehaviour.OnEnable?.Invoke(data);
        }

        #endregion
        #region-> 设置角色
        //设置死亡
        public virtual void SetDead(bool deadFlag, bool colliderFlag)
        {
            modelHead.gameObject.SetActive(!deadFlag);
            miniMapIcon.SetActive(!deadFlag);
            DisplayBottom(!deadFlag);
            EnableCollider(colliderFlag);
        }

        // 朝向
        public bool SetDirection(EDirection direction)
        {
            if (direction == EDirection.None || currentDirection == direction)
            {
                return false;
            }
            currentDirection = direction;
            LogDebug($"设置默认方向：{direction.ToString()}");
            // The three right-facing directions set directionX to -1 and all others to 1. The
            // sprite is mirrored through a negative X scale.
            if (direction == EDirection.上右 || direction == EDirection.下右 || direction == EDirection.向右)
            {
                directionX = -1;
            }
            else
            {
                directionX = 1;
            }
            // Example: facing 下右 with modelScale 1.5 gives a local scale of (-1.5, 1.5, 1.5). Y
            // and Z stay positive.
            Vector3 v3 = new Vector3(directionX, 1, 1);
            if (roleAnima2D)
            {
                roleAnima2D.transform.localScale = v3 * roleAnima2D.modelScale;
            }
            return true;
        }
        //角色跟随
        public void SetFollow(int followCharacter)
        {
            if (followCharacter != 0)
            {
                followRole = GameFacade.GetMapMgr().FoundCharacter(followCharacter);
                if (followRole != null)
                {
                    SetAI(EAIState.跟随);
                    return;
                }
            }
            else
            {
                if (followRole != null)
                {
                    followRole = null;
                }
            }
        }
        // 开启/关闭无敌状态
        public void SetInvincible(bool flag)
        {
            if (flag)
            {
                invincible = true;
                LogOutService.Instance.LogDebug(CharacterName + "进入无敌状态");
            }
            else
            {
                invincible = false;
                LogOutService.Instance.LogDebug(CharacterName + "解除无敌状态");
            }
        }
        // 段时间自动关闭无敌状态
        public void AutoInvincible(float duration)
        {
            StartCoroutine(IEInvincible(duration));
        }
        private IEnumerator IEInvincible(float duration)
        {
            SetInvincible(true);
            // The wait goes through TimerService.Instance.WaitWithTimeStop rather than a plain
            // WaitForSeconds.
            yield return TimerService.Instance.WaitWithTimeStop(duration);
            SetInvincible(false);
        }
        public virtual bool CheckInvicible()
        {
            return invincible;
        }
        // 检查某技能CD
        public bool CheckAttackCD(ERoleState state)
        {
            if (stateSequentDic.ContainsKey(state))
            {
                if (((StateCombat)stateSequentDic[state]).attackData.nowCooldownDuration <= 0)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Counts down every registered skill's remaining cooldown by the frame time and stops once
        /// it is no longer positive. The value can end slightly below zero, for example 0.01 minus
        /// a 0.016 frame gives -0.006, which CheckAttackCD treats as ready.
        /// </summary>
        protected virtual void CheckAttackCD()
        {
            foreach (var item in stateSequentDic.Values)
            {
                if (FTHelper.IsSkill(item.currentState))
                {
                    BasicAttack attackData = ((StateCombat)item).attackData;
                    if (attackData != null)
                    {
                        if (attackData.nowCooldownDuration > 0)
                        {
                            attackData.nowCooldownDuration -= Time.deltaTime;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Starts a full cooldown: the remaining time is set to the configured cooldownDuration.
        /// States without attack data are skipped.
        /// </summary>
        public virtual void SetAttackCD(ERoleState state)
        {
            if (stateSequentDic.ContainsKey(state))
            {
                BasicAttack attackData = ((StateCombat)stateSequentDic[state]).attackData;
                if (attackData != null)
                {
                    attackData.nowCooldownDuration = attackData.cooldownDuration;
                }
            }
        }
        /// <summary>
        /// Makes the skill ready at once by zeroing its remaining cooldown.
        /// </summary>
        public virtual void ClearAttackCD(ERoleState state)
        {
            if (stateSequentDic.ContainsKey(state))
            {
                ((StateCombat)stateSequentDic[state]).attackData.nowCooldownDuration = 0;
            }
        }
        #endregion

        #region-> 角色状态检查
        // 角色否在状态
        public virtual bool IsFree()
        {
            if (isDead)
            {
                return false;
            }
            return sequentState == ERoleState.闲置 || IsMoving();
        }
        public bool IsMoving()
        {
            return sequentState == ERoleState.奔跑 || sequentState == ERoleState.行走 || sequentState == ERoleState.倒退;
        }
        /// <summary>
        /// Movement is allowed in every state except being hit, 眩晕, 束缚 and 冰冻.
        /// </summary>
        public bool IsMovable()
        {
            return sequentState != ERoleState.被攻击 && sequentState != ERoleState.眩晕 && sequentState != ERoleState.束缚 && sequentState != ERoleState.冰冻;
        }
        /// <summary>
        /// Skipped when the bottom collider is configured as a trigger already. Otherwise the flag
        /// is applied directly, and PathMoving passes true while moving.
        /// </summary>
        public void TriggerCollider(bool flag)
        {
            if (isBottomColliderTrigger == false)
            {
                bottomCollider.isTrigger = flag;
            }
        }
        #endregion
        #region-> 角色状态操作
        // 1.角色休闲状态
        // 2.角色开挖 /空闲状态
        public virtual void StartIdle(EDirection direction = EDirection.None)
        {
            SetDirection(direction);
            if (sequentState == ERoleState.闲置)
            {
                sequentStateHandler.OnMotion();
            }
            else
            {
                SetSequentState(ERoleState.闲置);
            }
        }
        // 跑路
        public void StartRunning(List<Vector3> points)
        {
            if (points == null || points.Count == 0)
            {
                Log("没有找到合适的路径", LogType.Warning);
                return;
            }
            PathMoving(points, ERoleState.奔跑);
        }
        public void StartWalking(List<Vector3> points)
        {
            if (points == null || points.Count == 0)
            {
                Log("没有找到合适的路径", LogType.Warning);
                return;
            }
            PathMoving(points, ERoleState.行走);
        }
        public void StartBacking(List<Vector3> points)
        {
            if (points == null || points.Count == 0)
            {
                Log("没有找到合适的路径", LogType.Warning);
                return;
            }
            PathMoving(points, ERoleState.倒退);
        }
        /// <summary>
        /// Path fields are set before the state switch, so they are in place when the movement
        /// state's OnStart and OnMotion run. If the role is already in roleState, SetSequentState
        /// returns early and only the path fields change for the running state.
        /// </summary>
        protected virtual void PathMoving(List<Vector3> points, ERoleState roleState)
        {
            pathIndex = 0;
            pathPoints = points;
            pathTarget = pathPoints[pathPoints.Count - 1];
            SetSequentState(roleState);
            TriggerCollider(true);
        }
        // 停止动作
        public void StopMoving()
        {
            if (IsMoving())
            {
                SetSequentState(ERoleState.闲置);
            }
        }
        // 击飞攻击目标
        public void BeAttackMove(Vector3 attackerPos, float moveDistance)
        {
            Vector3 v3Move = (transform.position - attackerPos).normalized;
            PhysicMove(v3Move, moveDistance, true);
        }
        /// <summary>
        /// 状态不可阻挡的物理击退
        /// </summary>
        /// <param name="directionMove">方向</param>
        /// <param name="moveDistance">距离</param>
        public virtual void PhysicMove(Vector3 directionMove, float moveDistance, bool roleBlock = true, PhysicMoveType physicMoveType = PhysicMoveType.击打后退)
        {
            StartCoroutine(IEPhysicMove(directionMove, moveDistance, roleBlock, physicMoveType));
        }
        /// <summary>
        /// Moves the role for about 0.3 seconds along directionMove using a speed curve. The loop
        /// stops early at the first frame whose step would be blocked.
        /// </summary>
        private IEnumerator IEPhysicMove(Vector3 directionMove, float moveDistance, bool roleBlock, PhysicMoveType physicMoveType)
        {
            Vector3 startPosition = transform.position;
            float moveTime = 0.0f;
            float timeMax = 0.3f;
            float speed;
            Vector3 v3;
            while (moveTime <= timeMax)
            {
                // percent falls from 1 to 0 over the 0.3 second window.
                float percent = 1f - moveTime / timeMax;
                speed = 0;
                if (physicMoveType == PhysicMoveType.击打后退)
                {
                    // Fast start and eased stop. Integrating moveDistance * 9 * percent² over 0.3
                    // s gives about 0.9 * moveDistance in total, so moveDistance 2 pushes roughly
                    // 1.8 units, frame stepping aside.
                    speed = moveDistance * percent * percent * 9f;
                }
                else if (physicMoveType == PhysicMoveType.后坐力)
                {
                    // Starts at zero speed and accelerates. Integrating moveDistance * 5 * (1 -
                    // percent²) over 0.3 s gives about moveDistance in total. Any other move type
                    // leaves speed at 0 and the role stays put.
                    speed = moveDistance * (1f - percent * percent) * 5f;
                }
                Vector3 pos = transform.position;
                v3 = pos + directionMove * speed * Time.deltaTime;
                // The check runs from the current position to the next one before moving, so a
                // blocked step is never applied.
                if (roleBlock)
                {
                    if (FTGraphic.CheckAllBlock(this, pos, v3))
                    {
                        break;
                    }
                }
                else
                {
                    if (FTGraphic.CheckMapRangeBlock(this, pos, v3))
                    {
                        break;
                    }
                }
                transform.position = v3;
                yield return null;
                // Time is added after the yield, so the first frame uses moveTime 0, which is full
                // speed for 击打后退 and zero speed for 后坐力.
                moveTime += Time.deltaTime;
            }
        }
        #endregion
        #region-> 状态虚回调
        /// <summary>
        /// Returns true to veto a change. Death blocks everything, 眩晕 allows only the four listed
        /// states, 闪避 allows only idle or death, and every other current state allows any change.
        /// </summary>
        public virtual bool ForbiddenStateChange(ERoleState newState)
        {
            if (sequentState == ERoleState.死亡)
            {
                //死亡不能切换
                return true;
            }
            else if (sequentState == ERoleState.眩晕)
            {
                // 眩晕只能切换闲置、眩晕、死亡、被攻击状态
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.眩晕:
                    case ERoleState.死亡:
                    case ERoleState.被攻击:
                        return false;
                    default:
                        return true;
                }
            }
            else if (sequentState == ERoleState.闪避)
            {
                //闪避只能切换闲置或死亡
                if (newState == ERoleState.闲置 || newState == ERoleState.死亡)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        //更换目标
        public virtual bool ChangeATKTarget(Character newTarget = null, bool checkPath = true, bool checkCell = true)
        {
            bool changeFlag = false;
            if (newTarget != ATKTarget)
            {
                changeFlag = true;
                if (newTarget != null)
                {
                    if (checkPath)
                    {
                        // A null move line from the map means no route to the target.
                        if (GameFacade.GetMapMgr().GetMoveLine(this, newTarget.transform.position, checkCell) == null)
                        {
                            Debug.LogWarning("没有路由，" + CharacterName + "切换攻击目标失败");
                            changeFlag = false;
                        }
                    }
                    if (changeFlag)
                    {
                        // The role turns toward the new target only when the change is accepted.
                        UpdateMoveDirection(newTarget.transform.position);
                    }
                    // The murmur hook runs for a non-null target whether or not the path check
                    // passed, but only above the yellow HP threshold.
                    if (FTHelper.IsTimeSoul(CharacterId))
                    {
                        if (GetHpRate() > FTConfig.toriHpLevelYellow)
                        {
                            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.托莉切换攻击目标);
                        }
                    }
                }
                if (changeFlag)
                {
                    ATKTarget = newTarget;
                    Log("切换攻击目标：" + (newTarget == null ? "null" : newTarget.gameObject.name), LogType.Log);
                }
                // Any request that differs from the current target zeroes the policy's change
                // interval, including a rejected one.
                if (aiPolicy != null)
                {
                    aiPolicy.changeTargetInterval = 0;
                }
            }
            return changeFlag;
        }
        //更换目标
        public void ChangeSupportTarget(Character target)
        {
            if (target != SupportTarget)
            {
                SupportTarget = target;
                Log("切换支援目标：" + (target == null ? "null" : target.gameObject.name), LogType.Log);
                aiPolicy.changeTargetInterval = 0;
            }
        }
        #endregion
        #region-> 角色发言
        public void PlayMurmur(MurmurInfo murmurInfo, float delayTime = 0)
        {
            if (murmurInfo != null)
            {
                StartCoroutine(IEPlayMurmur(murmurInfo, delayTime));
            }
        }
        /// <summary>
        /// After the optional delay, the murmur is dropped if the role died in the meantime.
        /// Otherwise the cached bubble is parented to the head, shown as 叙述 text, and a sound
        /// plays.
        /// </summary>
        private IEnumerator IEPlayMurmur(MurmurInfo murmurInfo, float delayTime)
        {
            if (delayTime > 0)
            {
                yield return TimerService.Instance.WaitWithTimeStop(delayTime);
            }
            if (isDead)
            {
                yield break;
            }
            GameObject goMurmur = GoCacheService.Instance.BubbleDialog;
            goMurmur.transform.SetParent(modelHead);
            BubbleDialog script = goMurmur.GetComponent<BubbleDialog>();
            script.Init(this);
            script.Show(murmurInfo, BubbleDialogType.叙述);
            AudioSystem.Get().PlayClipByVolumePercent(302, 1, false, EAudioType.音效, 0);
        }
        #endregion
        #region-> 播放动作
        public override void PlayMotion(EMotion state, float speed = 1)
        {
            PlayAnima2D(state, speed);
        }
        private bool PlayAnima2D(EMotion state, float speed = 1)
        {
            if (roleAnima2D != null)
            {
                return roleAnima2D.PlayMotion(state, speed);
            }
            return false;
        }
        #endregion
        #region-> 显示隐藏对象
        //隐藏头部
        public void DisplayHead(bool flag)
        {
            Vector3 v = Vector3.one * (flag == true ? 1 : 0);
            modelHead.transform.localScale = v;
        }
        //隐藏脚下
        public void DisplayBottom(bool flag)
        {
            Vector3 v = Vector3.one * (flag == true ? 1 : 0);
            modelBottom.transform.localScale = v;
        }
        //显示说话表情
        public void ShowTalkingExpress()
        {
            if (expressTalking == null || expressTalking.activeSelf == false)
            {
                expressTalking = ShowExpress(ECharacterExpress.正在说话);
            }
        }
        // 显示角色当前表情
        public GameObject ShowExpress(ECharacterExpress express)
        {
            GameObject go = GoCacheService.Instance.InteractiveExpress;
            go.SetActive(true);
            float scale = 0.4f;
            Transform parent = headGrid.transform;
            string layerName = "UI";
            // Only the talking expression avoids headGrid, so it works on roles without a head
            // grid. Other expressions need headGrid to be set.
            if (express == ECharacterExpress.正在说话)
            {
                scale = 0.6f;
                layerName = "Canvas";
                parent = modelHead;
            }
            go.transform.SetParent(parent);
            go.transform.localScale = Vector3.one * scale;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            // The sorting layer goes on the child named 帧, which holds the visible sprite.
            FTHelper.FindChildNodeComponent<SpriteRenderer>(go, "帧").sortingLayerName = layerName;
            Animator ani = go.GetComponent<Animator>();
            ani.SetInteger("EExpress", (int)express);
            if (express == ECharacterExpress.正在说话)
            {
                LogDebug($"显示小表情：{express.ToString()}");
                return go;
            }
            else
            {
                ResortHeadGrid();
                Log($"显示小表情：{express.ToString()}", LogType.Log);
            }
            return go;
        }
        /// <summary>
        /// Activates the icon. With addEvent it returns the RoleEvent component, adding one if
        /// missing; otherwise it returns null.
        /// </summary>
        public override InteractiveEvent CreateInteractiveIcon(GameObject icon, bool addEvent = true)
        {
            icon.SetActive(true);
            if (addEvent)
            {
                RoleEvent roleEvent = icon.transform.GetOrAddComponent<RoleEvent>();
                return roleEvent;
            }
            return null;
        }
        #endregion
        #region-> 角色状态数据计算
        // 获取角色背对还是面对
        public BeAttackedDirection GetBeAttackedDirection(Character attacker)
        {
            BeAttackedDirection direction = BeAttackedDirection.正面;
            if (attacker == null)
            {
                return direction;
            }
            Vector3 faceDirection = Quaternion.Euler(0, 0, GetDirectionAngle()) * Vector3.right;
            Vector3 targetDirection = attacker.transform.position - transform.position;
            if (Vector3.Dot(targetDirection, faceDirection) <= 0)
            {
                direction = BeAttackedDirection.背面;
            }
            return direction;
        }
        //当前朝向的角度
        public float GetDirectionAngle()
        {
            return FTGraphic.GetRoleAngle(CharacterId, currentDirection);
        }
        /// <summary>
        /// Target priority: the explicit transform, then ATKTarget, then SupportTarget. With none
        /// of them it returns the current facing angle.
        /// </summary>
        public float GetTargetAngle(Transform target = null)
        {
            Vector3 targetPos;
            if (target != null)
            {
                targetPos = target.position;
            }
            else if (ATKTarget != null)
            {
                targetPos = ATKTarget.transform.position;
            }
            else if (SupportTarget != null)
            {
                targetPos = SupportTarget.transform.position;
            }
            else
            {
                // 默认向右
                return GetDirectionAngle();
            }
            Vector3 dir = (targetPos - transform.position).normalized;
            // Atan2 yields degrees in the range -180 to 180. Example: a target up and to the left,
            // direction (-0.71, 0.71), gives 135.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            return angle;
        }
        /// <summary>
        /// Normalizes the angle to 0 to 360 and snaps it to the nearest 45-degree sector, returning
        /// 0, 30, 90, 150, 180, 210, 270 or 330. Example: -30 becomes 330, which falls in the
        /// last-but-one band and returns 330. 50 returns 30.
        /// </summary>
        public float GetFaceAngle(float angle)
        {
            // Adding 360 before the modulo keeps inputs down to -360 non-negative.
            float angleOffset = (angle + 360) % 360;
            // 根据角度范围进行判断
            if (angleOffset <= 22.5f)
            {
                // 右方
                angleOffset = 0;
            }
            else if (angleOffset <= 67.5f)
            {
                // 右上方
                angleOffset = 30;
            }
            else if (angleOffset <= 112.5f)
            {
                // 上方
                angleOffset = 90;
            }
            else if (angleOffset <= 157.5f)
            {
                // 左上方
                angleOffset = 150;
            }
            else if (angleOffset <= 202.5f)
            {
                // 左方
                angleOffset = 180;
            }
            else if (angleOffset <= 247.5f)
            {
                // 左下方
                angleOffset = 210;
            }
            else if (angleOffset <= 292.5f)
            {
                // 下方
                angleOffset = 270;
            }
            else if (angleOffset <= 337.5f)
            {
                // 右下方
                angleOffset = 330;
            }
            else if (angleOffset <= 360f)
            {
                // 右方
                angleOffset = 0;
            }
            return angleOffset;
        }
        //当前选中目标
        public int GetTargetRoleId()
        {
            if (ATKTarget != null)
            {
                Character character = ATKTarget.GetComponent<Character>();
                if (character != null)
                {
                    return character.CharacterId;
                }
            }
            return 0;
        }
        /// <summary>
        /// Null means no attack target. Otherwise it returns the target's collider position rather
        /// than its transform position.
        /// </summary>
        public Vector3? GetTargetPos()
        {
            if (ATKTarget == null)
            {
                return null;
            }
            return ATKTarget.GetColliderPos();
        }
        /// <summary>
        /// Only roles with the 左右朝向 posture turn toward their target. FaceToCharacter applies the
        /// same gate.
        /// </summary>
        public void FaceToTarget()
        {
            if (modelPosture != EModelPosture.左右朝向)
            {
                return;
            }
            Vector3? targetPos = GetTargetPos();
            if (targetPos != null)
            {
                UpdateMoveDirection(targetPos.Value);
            }
        }
        public void FaceToCharacter(Character role)
        {
            if (role == null)
            {
                return;
            }
            if (modelPosture != EModelPosture.左右朝向)
            {
                return;
            }
            UpdateMoveDirection(role.transform.position);
        }
        //根据技能绘制攻击范围
        public GameObject DrawAttackRange(BasicAttack basicSkill, float len, float offAngle, string meshName, Vector3 center, Transform meshParent = null, bool hitFlag = false)
        {
            GameObject go = null;
            if (basicSkill == null)
            {
                return go;
            }
            string goName = gameObject.name + meshName;
            Color color = Color.green;
            if (!hitFlag)
            {
                color = FTGraphic.GetColor((int)basicSkill.roleState);
            }
            if (meshParent == null)
            {
                meshParent = GoCacheService.Instance.GetCacheParent(ECacheFolder.None);
            }
            // A sector passes len as both radii and attackRangeB as the angle. A rectangle passes
            // len as the length and attackRangeB as the width.
            switch (basicSkill.attackRangeType)
            {
                case AttackRangeType.扇形:
                    go = FTGraphic.DrawMeshSector(meshParent, goName, center, len, len, basicSkill.attackRangeB, offAngle, color);
                    break;
                case AttackRangeType.方形:
                    go = FTGraphic.DrawMeshRectangle(meshParent, goName, center, len, basicSkill.attackRangeB, offAngle, color);
                    break;
            }
            return go;
        }
        /// <summary>
        /// Copies the RoleCharacter list into a Character list so both overloads end in the same
        /// coroutine.
        /// </summary>
        public void AttackHarm(List<RoleCharacter> hitTargetList, AttackParam attackParam)
        {
            List<Character> targetList = new List<Character>();
            targetList.AddRange(hitTargetList);
            AttackHarm(targetList, attackParam);
        }
        /// <summary>
        /// Null or empty target lists do nothing. Damage is spread over frames by the coroutine, so
        /// it lands after this call returns.
        /// </summary>
        public virtual void AttackHarm(List<Character> hitTargetList, AttackParam attackParam)
        {
            if (hitTargetList == null || hitTargetList.Count == 0)
            {
                return;
            }
            StartCoroutine(IEAttackHarm(hitTargetList, attackParam));
        }
        /// <summary>
        /// Applies damageTime rounds of hits, 0.1 s apart, to every target still alive in that
        /// round, then calls HandleAttackHarm once. Example: damageTime 3 hits at 0, 0.1 and 0.2 s,
        /// with no wait after the last round.
        /// </summary>
        protected IEnumerator IEAttackHarm(List<Character> hitTargetList, AttackParam attackParam)
        {
            BeAttackParam beAttackParam = null;
            // Captures the state at launch, so HandleAttackHarm receives the skill that started
            // the attack even if the state changes during the waits.
            ERoleState nowState = sequentState;
            // Without per-target modifiers, damage is computed once from the original parameters
            // and shared by every hit.
            if (attackParam.buffDistance == 0 && attackParam.attackEnemyDebuff == 0)
            {
                beAttackParam = CalculateHarm(attackParam);
            }
            // 循环伤害
            for (int j = 0; j < attackParam.damageTime; j++)
            {
                for (int i = 0; i < hitTargetList.Count; i++)
                {
                    if (hitTargetList[i].isDead == false)
                    {
                        // Each hit works on a deep copy, so per-target adjustments do not build up
                        // on attackParam across targets or rounds.
                        AttackParam param = (AttackParam)FTHelper.DepthClone(attackParam);

                        // 削弱敌人攻力系数，攻击绮罗星时
                        if (param.attackEnemyDebuff != 0)
                        {
                            if (FTHelper.IsEnemy(hitTargetList[i].CharacterId))
                            {
                                // The debuff lowers the attack bonus only against targets that
                                // FTHelper.IsEnemy accepts.
                                param.attackBuff -= param.attackEnemyDebuff;
                            }
                        }

                        // 珂雷特德技能专用
                        if (param.buffDistance != 0)
                        {
                            float dis = Vector3.Distance(transform.position, hitTargetList[i].transform.position);
                            if (dis < param.buffDistance)
                            {
                                // The bonus grows as the target gets closer. Example: buffDistance
                                // 4 and a target 2 away add 1 + (4 - 2) * 0.5 = 2 to attackBuff.
                                // Targets at or beyond buffDistance get nothing.
                                param.attackBuff += 1 + (attackParam.buffDistance - dis) * 0.5f;
                            }
                        }

                        // With either modifier active, damage is recomputed from the adjusted copy
                        // for each target.
                        if (param.buffDistance != 0 || param.attackEnemyDebuff != 0)
                        {
                            beAttackParam = CalculateHarm(param);
                        }
                        hitTargetList[i].BeATK(beAttackParam);
                    }
                }
                if (j != attackParam.damageTime - 1)
                {
                    //不是最后一次伤害，要加持续时间
                    yield return new WaitForSeconds(0.1f);
                }
            }
            // Receives the last BeAttackParam computed, which is null if modifiers are set but no
            // target was hit.
            HandleAttackHarm(hitTargetList, beAttackParam, nowState);
        }
        protected virtual void HandleAttackHarm(List<Character> hitTargetList, BeAttackParam beAttackParam, ERoleState releaseSkill)
        {
        }
        //伤害值：当前攻击力*（1+参数攻击加成+合计攻击加成）
        public virtual BeAttackParam CalculateHarm(AttackParam attackParam)
        {
            int attackValue = GetAttackValue();
            float buffRate = GetAttackBuff();
            float paramBuffRate = attackParam.attackBuff;
            int harmValue = Mathf.RoundToInt(attackValue * (1 + buffRate + paramBuffRate));
            LogDebug("伤害" + harmValue + "=当前攻击力" + attackValue + "*(1+参数攻击加成" + paramBuffRate + "+合计攻击加成" + buffRate + ")");
            return new BeAttackParam(this, harmValue, attackParam, attackParam.effectType);
        }
        /// <summary>
        /// During a skill state, the skill's defIncrease is copied onto the incoming hit. Otherwise
        /// 0 is written. The base GetAttackData returns null, so the base result is always 0.
        /// </summary>
        protected virtual void CalculateDef(BeAttackParam beAttackParam)
        {
            float defIncrease = 0;
            if (FTHelper.IsSkill(sequentState))
            {
                BasicAttack attackData = GetAttackData(sequentState, 0);
                if (attackData != null)
                {
                    defIncrease = attackData.defIncrease;
                    LogDebug($"技能减伤：{defIncrease}");
                }
            }
            beAttackParam.defIncrease = defIncrease;
        }
        /// <summary>
        /// Same pattern as CalculateDef, for toughnessIncrease.
        /// </summary>
        protected virtual void CalculateToughness(BeAttackParam beAttackParam)
        {
            float toughnessIncrease = 0;
            if (FTHelper.IsSkill(sequentState))
            {
                BasicAttack attackData = GetAttackData(sequentState, 0);
                if (attackData != null)
                {
                    toughnessIncrease = attackData.toughnessIncrease;
                    LogDebug($"技能韧性：{toughnessIncrease}");
                }
            }
            beAttackParam.toughnessIncrease = toughnessIncrease;
        }
        protected virtual bool HandleHardStraight(BeAttackParam beAttackParam)
        {
            return false;
        }
        /// <summary>
        /// Finds a point along angle up to Length away. Depending on the hits it returns the
        /// full-length point, a point LENTH back from the first hit, or a point LENTH past the far
        /// side of a collider the second ray shows to be thin enough to cross.
        /// </summary>
        public Vector3 BeforeCollder(float angle, float Length)
        {
            LayerMask layer = 528;
            //获取当前位置的碰撞角色
            Vector3 direction = Quaternion.Euler(0, 0, angle) * Vector2.right;
            // Nothing hit means the path is clear, and the final return gives the point at full
            // Length.
            RaycastHit2D hit1 = Physics2D.Raycast(transform.position, direction, Length, layer);
            if (hit1.collider != null)
            {
                string name1 = hit1.collider.name;
                Vector3 pos1 = hit1.point;
                pos1.z = transform.position.z;
                // The second ray starts LENTH2 past the first hit point and points back toward the
                // role, to find the far side of whatever was hit.
                Vector3 pos2 = FTGraphic.GetAnglePosOfDistance(hit1.point, angle, LENTH2);
                //射线2
                Vector3 direction2 = Quaternion.Euler(0, 0, angle + 180) * Vector3.right;
                RaycastHit2D hit2 = Physics2D.Raycast(pos2, direction2, Length, layer);
                // A collider tagged Map always stops the point LENTH short of the hit.
                if (hit1.collider.CompareTag("Map"))
                {
                    return FTGraphic.GetAnglePosOfDistance(pos1, angle + 180, LENTH);
                }
                else
                {
                    if (hit2.collider != null)
                    {
                        string name2 = hit2.collider.name;
                        Vector3 pos3 = hit2.point;
                        pos3.z = transform.position.z;
                        if (hit2.collider.CompareTag("Map"))
                        {
                            return FTGraphic.GetAnglePosOfDistance(pos1, angle + 180, LENTH);
                        }
                        else
                        {
                            // A different collider on the way back means the second ray hit
                            // something other than the first obstacle, so the point stops short of
                            // it.
                            if (name1 != name2)
                            {
                                return FTGraphic.GetAnglePosOfDistance(pos1, angle + 180, LENTH);
                            }
                            // pos3 equal to pos1 or to pos2's x and y means the second ray found
                            // no distinct far side, so the point stops short.
                            if (pos3 == pos1 || (pos3.x == pos2.x && pos3.y == pos2.y))
                            {
                                return FTGraphic.GetAnglePosOfDistance(pos1, angle + 180, LENTH);
                            }
                            // Example: Length 5 and a first hit at 2 units. A far side at 2.5
                            // units is within Length, so the result is 3.5 units along the angle.
                            // A far side beyond 5 units stops the point short instead.
                            if (Mathf.Abs(Vector2.Distance(transform.position, pos3)) > Length)
                            {
                                return FTGraphic.GetAnglePosOfDistance(pos1, angle + 180, LENTH);
                            }
                            else
                            {
                                return FTGraphic.GetAnglePosOfDistance(pos3, angle, LENTH);
                            }
                        }
                    }
                }
            }
            // Also reached when the first hit is not tagged Map but the second ray hits nothing.
            return FTGraphic.GetAnglePosOfDistance(transform.position, angle, Length);
        }
        //获取攻击范围内-群攻
        public List<Character> RayGroupAtkRange(BasicAttack basicAttack, float offAngle, Vector3 attackPos, float attackLen = 0)
        {
            float len;
            if (attackLen == 0)
            {
                len = basicAttack.attackRangeA;
            }
            else
            {
                len = attackLen;
            }
            float angle = basicAttack.attackRangeB;
            switch (basicAttack.attackRangeType)
            {
                case AttackRangeType.扇形:
                    return RayCircleAtk(len, angle, offAngle, attackPos);
                case AttackRangeType.方形:
                    return RayBoxAtk(len, angle, offAngle, attackPos);
            }
            return null;
        }
        //长方形攻击判定
        public List<Character> RayBoxAtk(float length, float wight, float angle, Vector3 center)
        {
            //判定点初始化
            Vector3 direction = (Quaternion.Euler(0, 0, angle) * Vector3.right).normalized;
            // Shifts the box centre half a length forward so its back edge sits on center.
            // Example: length 4 at angle 90 puts the box centre 2 units above center.
            Vector3 pos = center + direction * length * 0.5f;
            var attackBoxSize = new Vector2(length, wight);
            // 求取碰撞到的点集通过count判定敌方数量
            RaycastHit2D[] targetHitArray = Physics2D.BoxCastAll(pos, attackBoxSize, angle, Vector2.zero, Mathf.Infinity, FTConfig.hitLayerRoleMap);
            List<RaycastHit2D> hitList = new List<RaycastHit2D>();
            // 碰撞到的敌对角色
            List<Character> targetList = new List<Character>();
            for (int i = 0; i < targetHitArray.Length; i++)
            {
                //遍历当前判定到的元素属性
                Character character = targetHitArray[i].collider.GetComponentInParent<Character>();
                // Colliders are resolved to their parent Character. The roleTag comparison drops
                // allies and this role. The Contains check counts a character with several
                // colliders once.
                if (character != null)
                {
                    //判定是不是敌对单位，并且不存在重复属性
                    if (character.roleTag != roleTag && !targetList.Contains(character))
                    {
                        //进行角色碰撞列表前置增
                        targetList.Add(character);
                        hitList.Add(targetHitArray[i]);
                    }
                }
            }
            return targetList;
        }
        //扇形攻击判定
        public List<Character> RayCircleAtk(float radius, float angle, float offAngle, Vector3 center)
        {
            List<Character> targetList = new List<Character>();
            //获取敌方单位碰撞属性
            RaycastHit2D[] hitArray = FTGraphic.GetSectorHit(center, radius, angle, offAngle, FTConfig.hitLayerRoleMap);
            // 求取碰撞到的点集通过count判定敌方数量
            // 求取碰撞到的点集
            List<RaycastHit2D> hitList = new List<RaycastHit2D>();
            if (hitArray != null)
            {
                for (int i = 0; i < hitArray.Length; i++)
                {
                    //遍历当前判定到的元素属性
                    Character character = hitArray[i].collider.GetComponentInParent<Character>();
                    if (character != null)
                    {
                        //判定是不是敌对单位，并且不存在重复属性
                        if (character.roleTag != roleTag && !targetList.Contains(character))
                        {
                            //进行角色碰撞列表前置增
                            targetList.Add(character);
                            hitList.Add(hitArray[i]);
                        }
                    }
                }
            }
            return targetList;
        }
        public virtual void ChangeRefitWeapon(uint weaponItemId)
        {
        }
        /// <summary>
        /// 更新移动方向
        /// </summary>
        /// <param name="target">目标</param>
        public void UpdateMoveDirection(Vector3 target, float angleOffset = 0f)
        {
            float angle = FTGraphic.LineToStartXAngle(transform.position, target);
            bool canMove = IsFree();
            ChangeStateDirection(angle + angleOffset, canMove);
            moveTarget = target;
        }
        public virtual void ChangeStateDirection(float angle, bool executeMotion = true)
        {
            angle = (angle + 360) % 360;
            EDirection direction = EDirection.None;
            if (angle <= 90f)
            {
                direction = EDirection.上右;
            }
            else if (angle <= 180f)
            {
                direction = EDirection.上左;
            }
            else if (angle <= 270f)
            {
                direction = EDirection.下左;
            }
            else if (angle <= 360f)
            {
                direction = EDirection.下右;
            }
            ChangeStateDirection(direction, executeMotion);
        }
        public void ChangeStateDirection(EDirection direction, bool executeMotion = true)
        {
            if (SetDirection(direction))
            {
                if (executeMotion)
                {
                    sequentStateHandler.OnMotion();
                }
            }
        }
        public override void TimeStop(bool isStop)
        {
            if (isStop)
            {
                SetAI(EAIState.静止);
            }
        }
        public virtual BasicAttack GetAttackData(ERoleState RoleState, uint weaponItemId = 0)
        {
            return null;
        }
        public virtual int GetMaxHp()
        {
            return 0;
        }
        // 获取血量百分比
        public virtual float GetHpRate()
        {
            return 0;
        }
        public virtual void FullHP()
        {
        }
        public virtual void UpdateHP()
        {
        }
        //扣除角色血量
        protected virtual void ReduceHP(int harm, Character attacker)
        {
        }
        public virtual bool AddHP(int value, RoleCharacter releaser = null, bool showEffect = true, GameObject effectGo = null)
        {
            if (showEffect)
            {
                // 播放特效数字
                if (FTHelper.IsPlayer(CharacterId))
                {
                    GameFacade.GetDialogueMgr().ShowNumbers(value, modelHead, EBloodColor.绿色);
                }
                AddHPEffect(effectGo);
            }
            return true;
        }
        //播放HP提升特效
        private void AddHPEffect(GameObject effectGo)
        {
            if (effectGo == null)
            {
                effectGo = GoCacheService.Instance.HPIncreaseSingle;
            }
            FollowTarget followTarget = effectGo.transform.GetOrAddComponent<FollowTarget>();
            followTarget.Init(transform, Vector3.up * 0.3f);
            effectGo.SetActive(true);
        }
        //朝向直接给出来的伤害值 造成伤害
        public virtual void DirectHarm(int atkValue, Character attacker = null)
        {
        }

        public virtual float GetMoveSpeed()
        {
            return 0;
        }
        public virtual float[] GetCurrentCrit()
        {
            float[] crit = new float[2];
            if (FTHelper.IsSkill(sequentState))
            {
                StateCombat stateAttack = (StateCombat)sequentStateHandler;
                crit[0] = ((PlayerSkill)stateAttack.attackData).criteRate;
                crit[1] = ((PlayerSkill)stateAttack.attackData).criteDamage;
                LogDebug("技能暴击率" + crit[0] + "，技能暴击伤害加成=" + crit[1]);
            }
            return crit;
        }
        public virtual int GetAttackValue()
        {
            return 0;
        }
        protected virtual float GetAttackBuff()
        {
            return 0;
        }
        public virtual void AddBuff(EBuff buff, Character releaser, int stackCount = 0, params object[] buffData)
        {
        }
        // 刷新UI显示
        public virtual void RefreshBuffUI()
        {
        }
        // 当buff被叠加时，UI上也应该刷新
        public virtual void ExtendBuffUI(string goName)
        {
        }
        public virtual void CreateBuffUI(BuffInfo buffInfo, Character releaser)
        {
        }
        public virtual void RemoveBuffUI(uint buffId, string goName)
        {
        }
        public virtual bool CheckDie(Character attacker = null)
        {
            return false;
        }
        public override void Die(int attackerId = 0)
        {
            if (isDead)
            {
                return;
            }
            base.Die(attackerId);
            SetSequentState(ERoleState.死亡, attackerId);
        }
        #endregion
        #region-> 角色移动接口
        //移动到指定位置
        public virtual bool MoveToTarget(Vector3 targetPos, bool isBack = false)
        {
            if (FTGraphic.CheckMapPointBlock(this, targetPos) == false)
            {
                Vector3 pos = transform.position;

                MapMgr mapMgr = GameFacade.GetMapMgr();
                List<Vector3> line = mapMgr.GetDirectLine(this, pos, targetPos);
                if (line != null)
                {
                    if (isBack)
                    {
                        StartBacking(line);
                    }
                    else
                    {
                        StartRunning(line);
                    }
                    return true;
                }
                else
                {
                    if (!IsMoving())
                    {
                        line = mapMgr.GetPathLine(this, pos, targetPos);
                        if (line != null)
                        {
                            if (isBack)
                            {
                                StartBacking(line);
                            }
                            else
                            {
                                StartRunning(line);
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion
        #region-> 调试
        /// <summary>
        /// Offsets used by BeforeCollder: LENTH is the stop-short and step-past distance, and
        /// LENTH2 is how far past the first hit the return ray starts.
        /// </summary>
        private float LENTH = 1f;
        private float LENTH2 = 2f;
        /// <summary>
        /// Last point passed to UpdateMoveDirection. Zero disables the gizmo.
        /// </summary>
        private Vector3 moveTarget = Vector3.zero;
        #region-> Buff
        /// <summary>
        /// One colour coroutine per buff. Keys are removed when a loop is stopped or cleared.
        /// </summary>
        Dictionary<EBuff, Coroutine> buffDisplayDic = new Dictionary<EBuff, Coroutine>();
        //显示Debuff色彩
        public void BuffColorBegin(EBuff buff)
        {
            if (isDead)
            {
                return;
            }
            if (buff == EBuff.无敌 || buff == EBuff.减速 || (buff >= EBuff.钳制 && buff <= EBuff.瘸腿减伤))
            {
                // Inactive objects are skipped because Unity refuses to start coroutines on them.
                if (gameObject && gameObject.activeSelf)
                {
                    if (buffDisplayDic.ContainsKey(buff))
                    {
                        StopCoroutine(buffDisplayDic[buff]);
                        buffDisplayDic.Remove(buff);
                    }
                    // Started by method name, so the string must match ColorLoop.
                    Coroutine cor = StartCoroutine("ColorLoop", buff);
                    buffDisplayDic.Add(buff, cor);
                }
            }
        }
        public void BuffColorEnd(EBuff buff)
        {
            if (buffDisplayDic.ContainsKey(buff) && buffDisplayDic[buff] != null)
            {
                StopCoroutine(buffDisplayDic[buff]);
                buffDisplayDic.Remove(buff);
            }
            if (roleAnima2D.mainSprite)
            {
                roleAnima2D.mainSprite.color = Color.white;
            }
        }
        public void BuffColorClear()
        {
            foreach (var item in buffDisplayDic.Values)
            {
                StopCoroutine(item);
            }
            buffDisplayDic.Clear();
            if (roleAnima2D.mainSprite)
            {
                roleAnima2D.mainSprite.color = Color.white;
            }
        }
        private IEnumerator ColorLoop(EBuff debuff)
        {
            float alphaTime = 0;
            float a = 0;
            bool add = false;
            float min = 0.2f;
            float max = 1;
            if (debuff == EBuff.裂伤)
            {
                min = 0.9f;
                max = 0.6f;
            }
            while (true)
            {
                if (FTConfig.stopTimeFlag == false)
                {
                    if (alphaTime >= 1)
                    {
                        alphaTime = 0;
                        add = !add;
                    }
                    // Mathf.Lerp clamps its t, so an alphaTime above 1 gives the end value until
                    // the next frame resets it.
                    a = add ? Mathf.Lerp(min, max, alphaTime) : Mathf.Lerp(max, min, alphaTime);
                    switch (debuff)
                    {
                        // These buffs keep a loop running but leave the colour unchanged.
                        case EBuff.钳制:
                        case EBuff.冰冻:
                        case EBuff.束缚:
                            break;
                        case EBuff.出血:
                            roleAnima2D.mainSprite.color = new Color(1, a, a, 1);
                            break;
                        case EBuff.裂伤:
                            roleAnima2D.mainSprite.color = new Color(1, a, 1, 1);
                            break;
                        case EBuff.剧毒:
                        case EBuff.中毒:
                            roleAnima2D.mainSprite.color = new Color(a, 1, a, 1);
                            break;
                        case EBuff.减速:
                        case EBuff.瘸腿:
                        case EBuff.瘸腿减伤:
                            roleAnima2D.mainSprite.color = new Color(a, 1, 1, 1);
                            break;
                        case EBuff.无敌:
                            roleAnima2D.mainSprite.color = new Color(1, 1, a, 1);
                            break;
                    }
                }
                // alphaTime keeps growing while time is stopped, so the cycle jumps to a leg's end
                // when time resumes.
                yield return null;
                alphaTime += Time.deltaTime;
            }
        }
        #endregion
        #region-> 角色状态切换
        private void OnDrawGizmos()
        {
            if (FTConfig.chartEnable && moveTarget != Vector3.zero)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(transform.position, moveTarget);
            }
        }
        #endregion
        #endregion
    }
}
