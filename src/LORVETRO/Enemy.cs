/*
 * Implements a hostile character whose enemyId picks its model path, head anchor, AI policy, state
 * objects and attack data from the enemy config, and whose HP and Ke values live in an EnemyInfo
 * built from id, level and hpKeRate. Incoming hits go through BeATK. It reads the attacking
 * player's ornaments, scales the damage by crit, ornament and defence modifiers, and lets ReduceKe
 * absorb part of it into the Ke shield. It then applies the HP loss, shows feedback and hands off
 * to hard-straight handling. While time is stopped, hits are queued in harmList and replayed one
 * per frame by StopTimeEndHarm when time resumes, with the death check run last. Die rewards a
 * player killer with experience, unregisters the enemy from EnemyService and records statistics,
 * while the lock-marker methods react to mouse hover and touch targeting.
 */
using Stars;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace LORVETRO
{
    /// <summary>
    /// 敌对角色
    /// </summary>
    public class Enemy : RoleCharacter
    {
        #region member
        /// <summary>
        /// Set in the inspector; its integer value becomes CharacterId and its enum name becomes
        /// CharacterName, which GetModelPath also uses to build the model prefab path.
        /// </summary>
        [Header("角色Id")]
        public EEnemyId enemyId;
        public override int CharacterId
        {
            get
            {
                return (int)enemyId;
            }
        }
        public override string CharacterName
        {
            get
            {
                return enemyId.ToString();
            }
        }
        #endregion

        #region protected member
        /// <summary>
        /// Ke shield effect created under modelParent in OnAwake at half scale.
        /// </summary>
        protected GameObject KeDEF;
        /// <summary>
        /// Created fresh in InitAttribute; holds the live attributes (HP, HPBase, Ke, KeBase, move
        /// speed, attack), the buff list and the table row (exp, keReturnInterval). Nearly every
        /// method below dereferences it, so InitAttribute must have run before hits, buffs or speed
        /// queries arrive.
        /// </summary>
        public EnemyInfo info;
        /// <summary>
        /// True while BeLocked(true) is in effect; BeLockedTip and the mouse hover handlers do
        /// nothing while it is set, so a hover never fades or hides a full lock.
        /// </summary>
        protected bool beLocked;
        protected GameObject beLockedGo;
        protected SpriteRenderer beLockedIcon;
        protected LineRenderer beLockedLine;
        /// <summary>
        /// Local Y of the lock marker under its parent, read once in OnAwake, so any other value
        /// must be assigned before OnAwake runs.
        /// </summary>
        protected float choosePosY;
        /// <summary>
        /// Prefab loaded by CreateMiniMapIcon under modelParent.
        /// </summary>
        protected string miniMapIconPath = "Prefabs\\MapIco\\Enemy.prefab";
        /// <summary>
        /// When true, StopTimeEndHarm replays queued time-stop hits without switching the enemy
        /// into ERoleState.被攻击.
        /// </summary>
        protected bool forbiddenHardStraight;
        #endregion
        #region protected function  
        /// <summary>
        /// Example: enemyId 木头人 yields Animation\角色\Enemy\木头人\anima2D.prefab, so every enum name
        /// needs a matching folder.
        /// </summary>
        protected override string GetModelPath()
        {
            return "Animation\\角色\\Enemy\\" + CharacterName + "\\anima2D.prefab";
        }
        /// <summary>
        /// Passed to EnemyInfo and to the HP slider in InitAttribute, and written into statistics
        /// on death; it must be set before InitAttribute.
        /// </summary>
        public int level { get; set; }
        /// <summary>
        /// Running total of HP damage taken; ReduceHP adds each positive harm to it, and nothing in
        /// this class resets it.
        /// </summary>
        public int beHarmCount { get; set; }
        public MapEnemyPoint movePoint { get; set; }
        public bool ignoreCounting { get; set; }
        /// <summary>
        /// Offset handed to GoCacheService when the hit effect is placed at modelCenter.
        /// </summary>
        public Vector3 beAttackEffectOffset = Vector3.zero;
        /// <summary>
        /// When false, BeATKShake still bobs the HP slider but leaves the body in place.
        /// </summary>
        protected bool hasBeAttackedShake = true;
        #region ------------------------------UI--------------------------------
        public EnemyHead enemyHead { get; set; }
        /// <summary>
        /// Created only in EMapType.副本 maps, so it stays null elsewhere, and every use below checks
        /// it first.
        /// </summary>
        public HPShieldSlider hpShieldSlider { get; set; }
        #endregion

        /// <summary>
        /// Sets tags and the shadow flag, then per-id head anchors; ids not listed keep whatever
        /// headPos the base provides, and only 小蝠鲼 also moves centerOffest.
        /// </summary>
        protected override void SetParam()
        {
            roleTag = "Enemy";
            modelTag = "EnemyBody";
            hasShadow = true;
            switch (enemyId)
            {
                case EEnemyId.木头人:
                case EEnemyId.手弩混混:
                    headPos = new Vector3(0, 1.6f, 0);
                    break;
                case EEnemyId.炸弹走私犯:
                case EEnemyId.支援走私犯:
                case EEnemyId.米斯特走私犯:
                case EEnemyId.总督警卫:
                    headPos = new Vector3(0, 1.8f, 0);
                    break;
                case EEnemyId.小蝠鲼:
                    headPos = new Vector3(0, 2.1f, 0);
                    centerOffest = new Vector2(0, 1.2f);
                    break;
                default:
                    break;
            }    
        }
        /// <summary>
        /// base.OnAwake runs first; everything created below is parented to model transforms
        /// (modelHead, bottomShadow or modelBottom, modelParent).
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
            InitBuff();
            // create be locked
            Transform icon = bottomShadow == null ? modelBottom : bottomShadow;
            // The marker hangs under the shadow when there is one, otherwise under modelBottom,
            // and is named BeLocked.
            beLockedGo = ResourceMgr.GetGameObject("Prefabs\\UI\\角色选中.prefab", icon, "BeLocked");
            beLockedGo.transform.localPosition = new Vector3(0, choosePosY, 0);
            // Y is divided by FTConfig.ovalLWTextureRatio before the uniform 0.57 factor; e.g. a
            // ratio of 2 gives a scale of (0.57, 0.285, 0.57).
            beLockedGo.transform.localScale = new Vector3(1, 1 / FTConfig.ovalLWTextureRatio, 1) * 0.57f;
            beLockedIcon = FTHelper.FindChildNodeComponent<SpriteRenderer>(beLockedGo, "图标");
            beLockedIcon.sortingOrder = FTConfig.mapSortOrder + 40;
            // Both the 图标 and 图标static sprites get the same sort order; after this line
            // beLockedIcon holds the 图标static renderer, and that is the one whose alpha BeLocked
            // and BeLockedTip set.
            beLockedIcon = FTHelper.FindChildNodeComponent<SpriteRenderer>(beLockedGo, "图标static");
            beLockedIcon.sortingOrder = FTConfig.mapSortOrder + 40;
            beLockedLine = FTHelper.FindChildNodeComponent<LineRenderer>(beLockedGo, "line");
            // The connecting line draws one step below the icons (mapSortOrder + 39 against + 40).
            beLockedLine.sortingOrder = FTConfig.mapSortOrder + 39;

            // Ke shield effect attached to modelParent at half size.
            KeDEF = ResourceMgr.GetGameObject("Animation\\特效\\刻盾\\刻盾.prefab", modelParent);
            KeDEF.transform.localScale = Vector3.one * 0.5f;
        }
        /// <summary>
        /// hp/ke rate
        /// </summary>
        public float hpKeRate { get; set; }
        /// <summary>
        /// 初始化参数
        /// </summary>
        protected override void OnStart()
        {
            // Runs before base.OnStart so the slider already exists for whatever that start
            // triggers; InitAttribute, UpdateHP and UpdateKe silently skip the slider while it is
            // null.
            InitHpSlider();
            base.OnStart();
            // Cached hit-reaction config; the cast expects the config entry for ERoleState.被攻击 to
            // be an EnemyPhysics, and it is null when GetAttackData finds no matching entry.
            beAttackedData = (EnemyPhysics)GetAttackData(ERoleState.被攻击);
            // Fires the 怪物创建 murmur trigger with this enemy's id.
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.怪物创建, CharacterId);
            // In mobile mode, pressing either the root object or the anima2D model runs
            // TouchBeTarget, which makes the ShiLing target this enemy.
            if (FTConfig.MobileMode)
            {
                UnityAction<BaseEventData> action = (BaseEventData baseEvent) => TouchBeTarget(baseEvent);
                FTHelper.AddEventTriggerEvent(gameObject, EventTriggerType.PointerDown, action);
                FTHelper.AddEventTriggerEvent(roleAnima2D.gameObject, EventTriggerType.PointerDown, action);
            }
            // Start time used by Die to work out how long the enemy lived for its statistics
            // record.
            timeCreated = Time.time;
        }
        /// <summary>
        /// Hit-reaction attack data cached in OnStart.
        /// </summary>
        protected EnemyPhysics beAttackedData;
        /// <summary>
        /// 当前创建时间
        /// </summary>
        protected float timeCreated;
        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitAttribute()
        {
            // Builds fresh stats from id, level and hpKeRate, sets up the slider with max HP, Ke
            // and level, then fills both HP and Ke, which also pushes the full rates to the
            // slider.
            info = new EnemyInfo(CharacterId, level, hpKeRate);
            if (hpShieldSlider)
            {
                hpShieldSlider.Init(GetMaxHp(), info.attr.Ke, level);
            }
            FullHP();
            FullKe();
        }
        /// <summary>
        /// 初始化血量条
        /// </summary>
        public virtual void InitHpSlider()
        {
            // Only instanced maps get a floating HP/shield bar; elsewhere hpShieldSlider stays
            // null.
            if (MapMgr.currentMapType == EMapType.副本)
            {
                GameObject goHpSlider = ResourceMgr.GetGameObject("Prefabs\\UI\\HpShieldSlider.prefab", modelHead);
                goHpSlider.transform.localPosition = hpSliderPos;
                goHpSlider.transform.localScale = Vector3.one * 0.008f;
                // The canvas sorts one step above the character's default order on top of the map
                // base order.
                goHpSlider.GetComponent<Canvas>().sortingOrder = FTConfig.mapSortOrder + defaultSortingOrder + 1;
                hpShieldSlider = goHpSlider.GetComponent<HPShieldSlider>();
            }
        }
        /// <summary>
        /// init ai policy
        /// </summary>
        protected override void InitAI()
        {
            // Id 1008 gets the support policy; every other id gets the attack policy.
            if (CharacterId == 1008)
            {
                aiPolicy = new EnemySupportAIPolicy(this);
            }
            else
            {
                aiPolicy = new EnemyAttackAIPolicy(this);
            }
        }
        /// <summary>
        /// 初始化buff
        /// </summary>
        protected void InitBuff()
        {
            // Builds the head UI that shows buff icons and the knife hit marker, scaled down to
            // world size under modelHead; OnAwake calls this, so enemyHead exists before any buff
            // UI call.
            GameObject headPerfab = ResourceMgr.GetGameObject("Prefabs\\UI\\EnemyHead.prefab", modelHead);
            headPerfab.transform.localScale = Vector3.one * 0.0075f;
            enemyHead = headPerfab.GetComponent<EnemyHead>();
            enemyHead.Init(this);
        }

        /// <summary>
        /// 创建小地图图标
        /// </summary>
        protected override void CreateMiniMapIcon()
        {
            // Minimap icon under modelParent, scaled by 0.8 through FTConfig.
            miniMapIcon = ResourceMgr.GetGameObject(miniMapIconPath, modelParent);
            FTConfig.ScaleMinimapIcon(miniMapIcon, 0.8f);
        }

        public override void SetSequentState(ERoleState state, params object[] data)
        {
            base.SetSequentState(state, data);
            // After the base transition, any skill state fires the 怪物使用技能 murmur trigger with the
            // enemy id and the state as an int.
            if (FTHelper.IsSkill(state))
            {
                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.怪物使用技能, CharacterId, (int)state);
            }
        }
        /// <summary>
        /// forbiddon state change
        /// </summary>
        /// <param name="newState"></param>
        /// <returns></returns>
        public override bool ForbiddenStateChange(ERoleState newState)
        {
            // Returns true to block a transition. In 被攻击 only 闲置, 眩晕, 倒地, 死亡 and 冰冻 may follow; in
            // 冰冻 only 闲置, 死亡 and 被攻击. Any other current state defers to the base rule. Example: a
            // frozen enemy asked to enter 奔跑 gets true and stays frozen.
            if (sequentState == ERoleState.被攻击)
            {
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.眩晕:
                    case ERoleState.倒地:
                    case ERoleState.死亡:
                    case ERoleState.冰冻:
                        return false;
                    default:
                        return true;
                }
            }
            else if (sequentState == ERoleState.冰冻)
            {
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.死亡:
                    case ERoleState.被攻击:
                        return false;
                    default:
                        return true;
                }
            }
            else
            {
                return base.ForbiddenStateChange(newState);
            }
        }
        protected override StateSequent CreateSequentState(ERoleState state)
        {
            // Running, backing, be-attacked, dead and frozen states always use enemy-specific
            // classes. 技能1 picks a per-id class for ids 1015, 1007, 1008, 1017 and 1026, and falls
            // back to the base factory for other ids, as do all remaining states.
            switch (state)
            {
                case ERoleState.奔跑:
                    return new EnemyStateRunning(this, state);
                case ERoleState.倒退:
                    return new EnemyStateBacking(this, state);
                case ERoleState.被攻击:
                    return new EnemyStateBeAttack(this, state);
                case ERoleState.死亡:
                    return new EnemyStateDead(this, state);
                case ERoleState.冰冻:
                    return new EnemyStateFrozen(this, state);
                case ERoleState.技能1:
                    {
                        switch (CharacterId)
                        {
                            case 1015:
                                return new GangsterArrowStateSkill1(this, state);
                            case 1007:
                                return new SmuggleBombStateSkill1(this, state);
                            case 1008:
                                return new SmuggleSupportStateSkill1(this, state);
                            case 1017:
                                return new MantaStateSkill1(this, state);
                            case 1026:
                                return new GovernorGuardStateSkill1(this, state);
                            default:
                                return base.CreateSequentState(state);
                        }
                    }
                default:
                    return base.CreateSequentState(state);
            }
        }
        /// <summary>
        /// Looks up this enemy's config by id and returns the first physics entry whose roleState
        /// matches; only if none matches does it search the skill entries. It returns null when
        /// neither list matches.
        /// </summary>
        public override BasicAttack GetAttackData(ERoleState RoleState, uint weaponItemId = 0)
        {
            //获得当前角色的配置
            EnemyConfigItem config = FTConfig.GetEnemyConfigItem(CharacterId);
            foreach (var item in config.physics)
            {
                if (item.roleState == RoleState)
                {
                    return item;
                }
            }
            foreach (var item in config.skills)
            {
                if (item.roleState == RoleState)
                {
                    return item;
                }
            }
            return null;
        }
        public override void AddBuff(EBuff buff, Character releaser, int stackCount = 1, params object[] buffData)
        {
            // Dead enemies accept no buffs at all.
            if (isDead)
            {
                return;
            }
            BuffInfo buffInfo = info.AddBuff(buff, this, releaser, stackCount, buffData);
            if (buffInfo != null)
            {
                // Only when info.AddBuff returns a BuffInfo does a 狙击标记 buff move the shared
                // ShootingTag object from GoCacheService onto modelCenter and show it.
                if (buff == EBuff.狙击标记)
                {
                    GameObject go = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ShootingTag;
                    go.transform.position = modelCenter.position;
                    go.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Invincible if the base says so or if the enemy carries the 无敌 buff.
        /// </summary>
        public override bool CheckInvicible()
        {
            if (base.CheckInvicible())
            {
                return true;
            }
            return info.HasBuff(EBuff.无敌);
        }
        /// <summary>
        /// 检查死亡
        /// </summary>
        /// <returns></returns>
        public override bool CheckDie(Character attacker = null)
        {
            // HP at or below zero triggers Die with the attacker's id (0 when there is no
            // attacker) and returns true; HP can go negative because ReduceHP does not clamp.
            if (info.attr.HP <= 0)
            {
                Die(attacker == null ? 0 : attacker.CharacterId);
                return true;
            }
            return false;
        }
        /// <summary>
        /// 死亡
        /// </summary>
        public override void Die(int attackerId = 0)
        {
            // A second call after death returns at once, so repeated death checks do not pay out
            // rewards twice.
            if (isDead)
            {
                return;
            }
            // Id 1000 never dies: it refills HP and goes back to 闲置, skipping base.Die, rewards,
            // removal and statistics.
            if (CharacterId == 1000)
            {
                FullHP();
                SetSequentState(ERoleState.闲置);
            }
            else
            {
                base.Die(attackerId);
                // Plays and drops any queued time-stop hit effects so none are left behind after
                // death.
                ClearHarmList();
                if(CharacterId == 1009)
                {
                    // Id 1009 sets the miSiTeDead flag in the scene's open data.
                    sceneProxy.OpenData.miSiTeDead = true;
                }
                //击杀触发对话
                if (FTHelper.IsPlayer(attackerId))
                {
                    OrnamentInfo ornament;
                    // The experience bonus is read from the killer's ornaments: the ShiLing's when
                    // the killer is the Tori id, otherwise the Hero's.
                    if (FTHelper.IsTori(attackerId))
                    {
                        ShiLing tori = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                        ornament = tori.info.ornament;
                        // With the 冰糖栗子 buff, a kill refills the ShiLing's gas.
                        if (tori.info.HasBuff(EBuff.冰糖栗子))
                        {
                            tori.FullGas();
                        }
                        GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.托莉打死怪物);
                        // Range(0, 100) yields 0 to 99, so values below 30 give a 30% chance of
                        // the tongue-out expression.
                        if (Random.Range(0, 100) < 30)
                        {
                            tori.ShowExpress(ECharacterExpress.鬼脸吐舌头);
                        }
                    }
                    else
                    {
                        ornament = SingletonMonoBehaviour<PlayerService>.Instance.Hero.info.ornament;
                    }
                    // Experience is granted only for a positive table exp. Example: exp 40 with a
                    // 鬣狗头巾 expRate of 0.25 gives RoundToInt(50) = 50, added to the bag as item 0
                    // of type 经验.
                    if (info != null && info.table.exp > 0)
                    {
                        int exp = (int)info.table.exp;
                        OrnamentTable ot = ornament.GetOrnamentById(EItemId.鬣狗头巾);
                        if (ot != null)
                        {
                            exp = Mathf.RoundToInt(exp * (1 + ot.expRate));
                        }
                        GameFacade.GetBagMgr().IncreaseItemInBag(0, exp, EItemType.经验);
                    }
                }
                // Unregistered from EnemyService for every non-1000 death, whoever the attacker
                // was.
                SingletonMonoBehaviour<EnemyService>.Instance.RemoveEnemy(this);
                //添加统计
                if (FTConfig.runningMode != ERunningMode.测试演出)
                {
                    // Skipped in the 测试演出 running mode; otherwise logs the id, lifetime since
                    // OnStart, level, max HP and attack through SaveService.
                    float timePlayed = Time.time - timeCreated;
                    EnemyStatistics enemyStatistics = new EnemyStatistics((EEnemyId)CharacterId, timePlayed, level, GetMaxHp(), GetAttackValue());
                    SingletonMonoBehaviour<SaveService>.Instance.AddStatistics(enemyStatistics);
                }
            }
        }
        #region ------------------------------AIState--------------------------------
        /// <summary>
        /// 移动速度
        /// </summary>
        /// <returns></returns>
        public override float GetMoveSpeed()
        {
            // Adds the speedBuff fractions of the 瘸腿减伤 and 减速 buffs, then scales the base speed.
            // Example: base 3 with speedBuff -0.3 and -0.2 gives 3 * (1 - 0.5) = 1.5. With neither
            // buff the base speed is returned.
            float velocityPercent = 0;
            //瘸腿减伤. speedBuff
            BuffInfo buffInfo = info.GetBuff(EBuff.瘸腿减伤);
            if (buffInfo != null)
            {
                velocityPercent += buffInfo.table.speedBuff;
            }
            //减速
            buffInfo = info.GetBuff(EBuff.减速);
            if (buffInfo != null)
            {
                velocityPercent += buffInfo.table.speedBuff;
            }
            return info.attr.MoveSpeedBase * (1 + velocityPercent);
        }
        /// <summary>
        /// 获取攻击力
        /// </summary>
        /// <returns></returns>
        public override int GetAttackValue()
        {
            return info.attr.GetATK();
        }
        /// <summary>
        /// 获得buff加成攻击力
        /// </summary>
        /// <returns></returns>
        protected override float GetAttackBuff()
        {
            return info.GetBuffAttack();
        }
        /// <summary>
        /// 获得最大血量
        /// </summary>
        /// <returns></returns>            
        public override int GetMaxHp()
        {
            // HPBase is the maximum; current HP lives in info.attr.HP.
            return info.attr.HPBase;
        }
        /// <summary>
        /// 获取血量百分比
        /// </summary>
        public override float GetHpRate()
        {
            // Multiplying by 1f forces float division; e.g. HP 30 of 120 gives 0.25, and a
            // negative HP gives a negative rate.
            return info.attr.HP * 1f / GetMaxHp();
        }
        public override void FullHP()
        {
            info.attr.HP = GetMaxHp();
            UpdateHP();
        }
        /// <summary>
        /// The main bar jumps to the new rate at once; the trailing delay bar only follows when
        /// time is running, because during a time stop StopTimeEndHarm drives it later from each
        /// hit's stored hpRatio.
        /// </summary>
        public override void UpdateHP()
        {
            if (hpShieldSlider != null)
            {
                float rate = GetHpRate();
                hpShieldSlider.UpdateHPValue(rate);
                if (!FTConfig.stopTimeFlag)
                {
                    hpShieldSlider.ReduceHpDelay(rate);
                }
            }
        }
        protected override void ReduceHP(int harm, Character releaser)
        {
            // Zero or negative harm changes nothing, not even beHarmCount or the bar.
            if (harm <= 0)
            {
                return;
            }
            // HP is not clamped at zero; CheckDie tests <= 0 and BeATK compares against the
            // pre-hit HP, so both rely on the raw value.
            info.attr.HP -= harm;
            Log("失血" + harm + "，剩余血量" + info.attr.HP, LogType.Log);
            beHarmCount += harm;
            UpdateHP();
        }
        public override bool AddHP(int value, RoleCharacter releaser, bool showEffect = true, GameObject effectGo = null)
        {
            // Returns false and heals nothing when HP is already full. Otherwise HP is clamped to
            // max, e.g. 90/100 + 25 ends at 100, and the base is still called with the unclamped
            // 25, whose result is returned.
            int maxHp = GetMaxHp();
            if (info.attr.HP >= maxHp)
            {
                return false;
            }
            info.attr.HP += value;
            if (info.attr.HP > maxHp)
            {
                info.attr.HP = maxHp;
            }
            UpdateHP();
            return base.AddHP(value, releaser, showEffect, effectGo); ;
        }
        /// <summary>
        /// 刻满
        /// </summary>
        public void FullKe()
        {
            // Refills Ke to its base and pushes the new ratio to the shield bar.
            info.attr.FullKe();
            UpdateKe(info.attr.GetKeRatio());
        }
        /// <summary>
        /// 增加刻
        /// </summary>
        /// <param name="ke"></param>
        public void AddKe(int ke)
        {
            // Adds Ke and clamps it at KeBase before updating the bar; e.g. Ke 70, KeBase 100, +50
            // ends at 100.
            info.attr.Ke += ke;
            if (info.attr.Ke > info.attr.KeBase)
            {
                info.attr.Ke = info.attr.KeBase;
            }
            UpdateKe(info.attr.GetKeRatio());
        }
        /// <summary>
        /// 更新刻比例
        /// </summary>
        /// <param name="rate"></param>
        public virtual void UpdateKe(float rate)
        {
            // Unlike UpdateHP, both the shield bar and its trailing delay update immediately, even
            // during a time stop.
            if (hpShieldSlider != null)
            {
                hpShieldSlider.UpdateShieldValue(rate);
                hpShieldSlider.ReduceShieldDelay(rate);
            }
        }
        /// <summary>
        /// 创建buff
        /// </summary>
        /// <param name="buffInfo"></param>
        public override void CreateBuffUI(BuffInfo buffInfo, Character releaser)
        {
            // Buff icons are delegated to enemyHead, created in OnAwake; the remove and extend
            // overrides below find icons by GameObject name.
            enemyHead.CreateBuff(buffInfo, releaser);
        }
        /// <summary>
        /// 移除Buff
        /// </summary>
        public override void RemoveBuffUI(uint buffId, string goName)
        {
            enemyHead.DestroyBuff(goName);
        }
        /// <summary>
        /// 延长buff
        /// </summary>
        public override void ExtendBuffUI(string goName)
        {
            enemyHead.ExtendBuff(goName);
        }

        /// <summary>
        /// Gate for retargeting in BeATK: cleared after switching to a player attacker and set back
        /// by the TimerService RunDeday(5) callback, so an enemy switches target at most once per
        /// interval.
        /// </summary>
        protected bool isSwitchTarget = true;

        #region ------------------------------AIState--------------------------------
        #region ------------------------------锁定-------------------------------
        public void BeLocked(bool flag)
        {
            // Full lock: shows the line and marker with an opaque icon; false hides both the
            // marker and the line. No-op before OnAwake has created the marker.
            if (beLockedGo != null)
            {
                beLocked = flag;
                beLockedLine.gameObject.SetActive(flag);
                if (flag)
                {
                    beLockedIcon.color = new Color(1, 1, 1, 1);
                }
                beLockedGo.SetActive(flag);
            }
        }
        public void BeLockedTip(bool flag)
        {
            // Hover preview: applies only when not fully locked, shows the marker with the icon at
            // 60% alpha and leaves the line as it is.
            if (!beLocked && beLockedGo != null)
            {
                if (flag)
                {
                    beLockedIcon.color = new Color(1, 1, 1, 0.6f);
                }
                beLockedGo.SetActive(flag);
            }
        }
        #endregion

        #region movePoint
        public virtual RoleCharacter GetATKTargetByDistance(bool excludeNowTarget = false)
        {
            // Candidates come from EnemyService.attackTargets; a null set returns null.
            HashSet<RoleCharacter> set = SingletonMonoBehaviour<EnemyService>.Instance.attackTargets;
            if (set == null)
            {
                return null;
            }
            List<Player> list = new List<Player>();
            foreach (RoleCharacter item in set)
            {
                // With excludeNowTarget, the entry whose transform is the current ATKTarget is
                // skipped.
                if (excludeNowTarget && ATKTarget != null && item.transform == ATKTarget)
                {
                    continue;
                }
                // A Doll is returned as soon as it is met, ahead of any players already collected.
                if (item.GetType() == typeof(Doll))
                {
                    return item;
                }
                else if (FTHelper.IsTimeSoul(item.CharacterId) && item.sequentState == ERoleState.倒地)
                {
                    // Time souls lying in 倒地 are not eligible targets.
                    continue;
                }
                else
                {
                    // Anything else is cast to Player and kept only when IsAttackable returns
                    // true.
                    Player player = (Player)item;
                    if (player.IsAttackable())
                    {
                        list.Add(player);
                    }
                }
            }
            if (list.Count == 0)
            {
                return null;
            }
            if (list.Count == 1)
            {
                return list[0];
            }
            // With two or more candidates, only the first two in set enumeration order are
            // compared; the nearer one wins, and on a tie the first is returned.
            Player player1 = list[0];
            Player player2 = list[1];
            float dis1 = Vector3.Distance(transform.position, player1.transform.position);
            float dis2 = Vector3.Distance(transform.position, player2.transform.position);
            if (dis1 > dis2)
            {
                return player2;
            }
            return player1;
        }

        public RoleCharacter GetATKTargetRandom()
        {
            // Null or empty sets return null; a Doll is returned as soon as it is met, otherwise a
            // uniformly random entry is picked.
            HashSet<RoleCharacter> set = SingletonMonoBehaviour<EnemyService>.Instance.attackTargets;
            if (set == null || set.Count == 0)
            {
                return null;
            }
            List<Player> list = new List<Player>();
            foreach (RoleCharacter item in set)
            {
                if (item.GetType() == typeof(Doll))
                {
                    return item;
                }
                else
                {
                    list.Add((Player)item);
                }
            }
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Count - 1.
            int index = Random.Range(0, list.Count);
            return list[index];
        }
        #endregion
        #endregion

        #endregion

        private bool IsNagativeState()
        {
            // Negative means unable to move or carrying any debuff; BeATK uses it for the 井下之石
            // bonus.
            return (!IsMovable() || info.HasDeBuff());
        }
        public override BeAttackParam CalculateHarm(AttackParam attackParam)
        {
            BeAttackParam beAttackParam = base.CalculateHarm(attackParam);
            // With the setup's isTrc flag on, incoming attack values are halved, e.g. 40 becomes
            // 20.
            if (FTConfig.setupConfig.isTrc)
            {
                beAttackParam.attackValue = Mathf.RoundToInt(beAttackParam.attackValue * 0.5f);
            }
            return beAttackParam;
        }
        /// <summary>
        /// 计算防御力
        /// 瘸腿buff的减伤数值不吃符腋的狡蹩
        /// </summary>
        /// <param name="beAttackParam"></param>
        protected override void CalculateDef(BeAttackParam beAttackParam)
        {
            base.CalculateDef(beAttackParam);
            // After the base defence, a 瘸腿减伤 buff on this enemy adds defBuff times the ShiLing's
            // AGI to defIncrease, reading it through a cast to FuYe. Example: defBuff 0.01 and AGI
            // 20 add 0.2. Nothing is added when there is no ShiLing.
            ShiLing tori = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
            if (tori != null)
            {
                //瘸腿减伤
                BuffInfo buffInfo = info.GetBuff(EBuff.瘸腿减伤);
                if (buffInfo != null)
                {
                    FuYe fuYe = (FuYe)tori;
                    beAttackParam.defIncrease += buffInfo.table.defBuff * fuYe.info.attr.GetAGI();
                }
            }
        }

        public override void BeATK(BeAttackParam beAttackParam)
        {
            // Invincible or dead enemies ignore the hit entirely, with no effect, number or state
            // change.
            if (CheckInvicible())
            {
                return;
            }
            if (isDead)
            {
                return;
            }
            Character attacker = beAttackParam.attacker;
            // Attacker id 0 stands for no attacker.
            int attackerId = attacker == null ? 0 : attacker.CharacterId;
            //获得玩家佩戴首饰
            Player player = null;
            // Each ornament slot below is filled only when a player attacker wears that item; hits
            // from non-players leave every slot null, which skips all the ornament bonuses further
            // down.
            OrnamentTable xingOT = null;
            OrnamentTable yingOT = null;
            OrnamentTable nianzhuOT = null;
            OrnamentTable duangurOT = null;
            OrnamentTable watchOT = null;
            OrnamentTable damubuOT = null;
            OrnamentTable shiLingOT = null;
            OrnamentTable jinxiaOT = null;
            if (attacker != null && FTHelper.IsPlayer(attackerId))
            {
                player = (Player)attacker;
                //ATK
                if (!FTConfig.stopTimeFlag && isSwitchTarget)
                {
                    // Retargets to the hitting player at most once per RunDeday(5) window, and
                    // never while time is stopped.
                    isSwitchTarget = false;
                    ChangeATKTarget(player);
                    SingletonMonoBehaviour<TimerService>.Instance.RunDeday(5, () => isSwitchTarget = true);
                }
                // When an item id appears more than once in the list, the later table entry
                // overwrites the earlier one.
                var ornaments = player.info.ornament.GetTableList();
                foreach (var item in ornaments)
                {
                    if (item != null)
                    {
                        switch ((EItemId)item.id)
                        {
                            case EItemId.形:
                                xingOT = item;
                                break;
                            case EItemId.影:
                                yingOT = item;
                                break;
                            case EItemId.僧人念珠:
                                nianzhuOT = item;
                                break;
                            case EItemId.断骨戒指:
                                duangurOT = item;
                                break;
                            case EItemId.紫铜怀表:
                                watchOT = item;
                                break;
                            case EItemId.大步流星:
                                damubuOT = item;
                                break;
                            case EItemId.噬灵:
                                shiLingOT = item;
                                break;
                            case EItemId.井下之石:
                                jinxiaOT = item;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // With the 形影 combination active and 形 worn, each hit adds a 影 stack through this
            // enemy's AddBuff, with the player as releaser.
            if (OrnamentMgr.ornamentCombination == EOrnamentCombination.形影)
            {
                if (xingOT != null)
                {
                    //增加层数
                    AddBuff(EBuff.影, player);
                }
            }
            //是否在防御姿态中内
            beAttackParam.beAttackedDirection = HandleDefend(attacker);
            // A Null direction means the hit was parried: the 招架 words show and the hit is dropped
            // before any effect or damage.
            if (beAttackParam.beAttackedDirection == BeAttackedDirection.Null)
            {
                GameFacade.GetDialogueMgr().ShowSpecialWords(this, ESpecialCharacter.招架);
                return;
            }
            Log(beAttackParam.beAttackedDirection + "被" + beAttackParam.GetAttackerGoName() + "攻击", LogType.Log);
            // The hit effect is shown before any damage math; during a time stop it is stored in
            // the queued HarmStopTime and replayed later.
            GameObject effect = ShowBeAttackedEffect(beAttackParam.effectType);
            int attackValue = beAttackParam.attackValue;
            //被击飞参数
            float velocity = beAttackParam.beAttackedMove;
            bool isBoss = FTHelper.IsBoss(CharacterId);
            //时停HP处理
            if (FTConfig.stopTimeFlag)
            {
                //时停情况下，托莉对敌人一击必杀
                if (attackerId == 2 && ((HongLian)attacker).CheckAttack(ERoleState.气管切开))
                {
                    // During a time stop, attacker id 2 using 气管切开 (the attacker is cast to
                    // HongLian) forces a crit on bosses or on enemies with Ke left; any other
                    // enemy takes its full max HP as damage.
                    if (isBoss || info.attr.Ke > 0)
                    {
                        beAttackParam.hitCrit = true;
                    }
                    else
                    {
                        attackValue = GetMaxHp();
                    }
                }
            }
            //**********暴击**********
            if (beAttackParam.hitCrit)
            {
                // Crit scaling, e.g. 100 with critDamageRate 1.5 becomes 150.
                float value = attackValue;
                attackValue = Mathf.RoundToInt(attackValue * beAttackParam.critDamageRate);
                Log("被暴击伤害修正" + attackValue + "=" + value + "*" + beAttackParam.critDamageRate, LogType.Log);
            }
            //大步流星，伤害加成
            if (damubuOT != null)
            {
                // 大步流星 adds damage only when the player moves faster than base speed. Example:
                // speed 6 against base 4 gives damageAdd 0.5, so 150 becomes 225.
                float currentSpeed = Mathf.Abs(player.GetMoveSpeed());
                float normalSpeed = player.info.attr.MoveSpeedBase;
                float damageAdd = currentSpeed / normalSpeed - 1;
                if (damageAdd > 0)
                {
                    attackValue = Mathf.RoundToInt(attackValue * (1 + damageAdd));
                    Log("被攻击伤害修正" + attackValue + "，大步流星Buff伤害倍率：" + damageAdd, LogType.Log);
                }
            }
            //僧人念珠
            if (nianzhuOT != null)
            {
                // 念珠 uses param1 at or above 50% HP and param2 below 30%; between 30% and 50% the
                // bonus is 0 and the value is only re-rounded.
                float attackAdd = 0;
                float hpRate = GetHpRate();
                if (hpRate >= 0.5)
                {
                    attackAdd = nianzhuOT.param1;
                }
                else if (hpRate < 0.3)
                {
                    attackAdd = nianzhuOT.param2;
                }
                attackValue = Mathf.RoundToInt(attackValue * (1 + attackAdd));
                Log("被攻击伤害修正" + attackValue + "，念珠Buff伤害倍率：" + attackAdd, LogType.Log);
            }
            //井下之石，伤害加成
            if (jinxiaOT != null)
            {
                // 井下之石 multiplies by 1 + buffRate only while this enemy cannot move or carries a
                // debuff.
                if (IsNagativeState())
                {
                    float velocityAdd = jinxiaOT.buffRate;
                    attackValue = Mathf.RoundToInt(attackValue * (1 + velocityAdd));
                    Log("被攻击伤害修正" + attackValue + "，井下之石Buff伤害倍率：" + velocityAdd, LogType.Log);
                }
            }
            //影，伤害加成
            if (OrnamentMgr.ornamentCombination == EOrnamentCombination.形影)
            {
                if (yingOT != null)
                {
                    // The 影 bonus reads the 影 buff from the attacking player's info; if the player
                    // has none, no bonus applies.
                    BuffInfo yingBuff = player.info.GetBuff(EBuff.影);
                    if (yingBuff != null)
                    {
                        float yingAdd = yingBuff.table.atkBuff;
                        attackValue = Mathf.RoundToInt(attackValue * (1 + yingAdd));
                        Log("被攻击伤害修正" + attackValue + "，影Buff伤害倍率：" + yingAdd, LogType.Log);
                    }
                }
            }
            /****************************防御计算*****************************/
            CalculateDef(beAttackParam);
            // Defence applies after all the multipliers above: factor 1 - defIncrease +
            // beAttackBuff. Example: 200 with defIncrease 0.3 and beAttackBuff 0.1 becomes 160.
            attackValue = Mathf.RoundToInt(attackValue * (1 - beAttackParam.defIncrease + beAttackParam.beAttackBuff));
            int keAtk = 0;
            // Ke absorbs damage during a time stop only on crits, and outside a time stop only
            // while the enemy lacks 气动破血; otherwise the whole value goes straight to HP.
            if ((SingletonMonoBehaviour<TimerService>.Instance.IsTimeStop()
                && beAttackParam.hitCrit)
                || (!SingletonMonoBehaviour<TimerService>.Instance.IsTimeStop()
                && !info.HasBuff(EBuff.气动破血)))
            {
                // The 噬灵 keRate is forwarded as the Ke return bonus; ReduceKe returns the Ke taken
                // in slot 0 and the HP damage left in slot 1.
                float value = shiLingOT == null ? 0 : shiLingOT.keRate;
                int[] keResult = ReduceKe(attackerId, attackValue, beAttackParam.keRate, value);
                keAtk = keResult[0];
                attackValue = keResult[1];
            }
            // Total shown and used for ornament healing: HP damage plus Ke taken.
            int harmResult = attackValue + keAtk;
            // HP before this hit, used for the half-HP crossing check and the id-51 healing cap.
            int oldHp = info.attr.HP;
            ReduceHP(attackValue, attacker);
            /****************************防御计算*****************************/
            if (FTConfig.stopTimeFlag)
            {
                // In a time stop, attacker id 51 (cast to FuYe) heals the Hero by damage ×
                // harmToHpRate, at least 1. Damage is capped at oldHp when this hit pushes HP
                // below zero. Example: oldHp 30, damage 50, rate 0.1 heals 3.
                if (attackerId == 51)
                {
                    FuYe fuYe = (FuYe)attacker;
                    int value = attackValue;
                    if (info.attr.HP < 0 && oldHp > 0)
                    {
                        value = oldHp;
                    }
                    if (value > 0)
                    {
                        PlayerSkill skill = (PlayerSkill)fuYe.GetAttackData(ERoleState.发条拾音, 0);
                        int howMuch = Mathf.RoundToInt(value * skill.harmToHpRate);
                        if (howMuch <= 0)
                        {
                            howMuch = 1;
                        }
                        SingletonMonoBehaviour<PlayerService>.Instance.Hero.AddHP(howMuch, fuYe);
                    }
                }
                // Time-stop hits are queued with their number, colour, HP ratio, knockback, crit
                // flag, the hit effect and a remain effect, then a hit-count notification is sent;
                // StopTimeEndHarm replays them when time resumes.
                EBloodColor color = GetNumberColor(attackerId, beAttackParam.hitCrit);
                HarmStopTime harmStopTime = new HarmStopTime(attackValue, color, GetHpRate(), beAttackParam.beAttackedMove, beAttackParam.hitCrit);
                harmStopTime.effectGo = effect;
                GameObject remainEffect = SingletonMonoBehaviour<GoCacheService>.Instance.GetTimeStopRemain(GetCenterPos());
                remainEffect.SetActive(true);
                harmStopTime.effectRemain = remainEffect;
                harmList.Add(harmStopTime);
                Game.Get().SendNotification("CV_TIMESTOP_HITCOUNT", true);
            }
            else
            {
                //敌人中期反馈
                float middleHp = GetMaxHp() * 0.5f;
                // Only the hit that takes HP from at least half to below half shows an expression,
                // 流汗 or 慌张 at 50% each.
                if (oldHp >= middleHp && info.attr.HP < middleHp)
                {
                    if (Random.Range(0, 100) < 50)
                    {
                        ShowExpress(ECharacterExpress.流汗);
                    }
                    else
                    {
                        ShowExpress(ECharacterExpress.慌张);
                    }
                }
                // Damage numbers show here only for player attackers; the Hero's hits also feed
                // its accumulated harm and trigger the knife marker on the head UI.
                if (player != null)
                {
                    //显示伤害，伤害的数值特殊显示
                    ShowHarm(harmResult, attackerId, beAttackParam.hitCrit);
                    if (FTHelper.IsHero(attackerId))
                    {
                        Sid sid = (Sid)attacker;
                        sid.AccumurateHarm(harmResult);
                        enemyHead.HitKnife();
                    }
                    //断骨戒指处决
                    bool result = false;
                    // 断骨戒指 checks the HP rate after this hit: below param2 for bosses, below
                    // param1 otherwise.
                    if (duangurOT != null)
                    {
                        float hpRate = GetHpRate();
                        if (isBoss)
                        {
                            result = hpRate < duangurOT.param2;
                        }
                        else
                        {
                            result = hpRate < duangurOT.param1;
                        }
                    }
                    if (result)
                    {
                        // Execution removes a further max HP × chuXingRate, e.g. 500 × 0.2 = 100,
                        // and shows the 处决 words.
                        int chuju = Mathf.RoundToInt(GetMaxHp() * FTConfig.chuXingRate);
                        ReduceHP(chuju, player);
                        GameFacade.GetDialogueMgr().ShowSpecialWords(this, ESpecialCharacter.处决);
                        Log("..被处决..harmResult=" + chuju, LogType.Log);
                    }
                    //不触发处决，弹射
                    else if (beAttackParam.hitCrit)
                    {
                        // Without an execution, a crit knocks the enemy away from the player by
                        // attackRicochetDistance when the 弹射 entry set is active for the player's
                        // ornaments.
                        if (sceneProxy.BagData.CheckEntrySetOpen(EOrnamentEntrySet.弹射, player.info.ornament))
                        {
                            BeAttackMove(player.transform.position, FTConfig.attackRicochetDistance);
                        }
                    }
                }
            }
            // 噬灵 heals the player by floor(harmResult × hpRate), at least 1; e.g. 45 × 0.1 heals
            // 4. This runs both inside and outside a time stop.
            if (shiLingOT != null)
            {
                //噬灵，按伤害回血
                int howMuch = Mathf.FloorToInt(harmResult * shiLingOT.hpRate);
                if (howMuch < 1)
                {
                    howMuch = 1;
                }
                player.AddHP(howMuch, player);
            }
            // A frozen enemy hit by a player skips hard-straight: it returns to 闲置 and checks
            // death at once unless time is stopped. Hits from non-players fall through to the
            // normal toughness path.
            if (sequentState == ERoleState.冰冻)
            {
                if (FTHelper.IsPlayer(beAttackParam.GetAttackerId()))
                {
                    //冰冻状态不进硬直
                    Log(sequentState + "状态不进硬直", LogType.Log);
                    SetSequentState(ERoleState.闲置);
                    if (!FTConfig.stopTimeFlag)
                    {
                        CheckDie(attacker);
                    }
                    return;
                }
            }
            // beHarm is the HP part only, after Ke absorption, and HandleHardStraight uses it to
            // decide the stagger.
            beAttackParam.beHarm = attackValue;
            //方向转换
            CalculateToughness(beAttackParam);
            HandleHardStraight(beAttackParam);
        }

        protected virtual GameObject ShowBeAttackedEffect(EBeAttackEffect effectType)
        {
            // Takes a cached hit effect, plays clip 423 and starts the shake coroutine; the effect
            // is returned so BeATK can queue it during a time stop.
            GameObject effect = SingletonMonoBehaviour<GoCacheService>.Instance.GetBeAttackEffect(effectType, modelCenter, beAttackEffectOffset);
            effect.SetActive(true);
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(423, 1, false);
            StartCoroutine(BeATKShake());
            return effect;
        }

        protected override bool HandleHardStraight(BeAttackParam beAttackParam)
        {
            // When the stagger triggers, death checking passes to the 被攻击 state through checkDead,
            // which is false during a time stop. Otherwise death is checked here unless time is
            // stopped; in that case TimeStop(false) or StopTimeEndHarm checks it later.
            bool result = info.attr.IsHardStraight(beAttackParam.beHarm, beAttackParam.toughnessIncrease, GetMaxHp());
            Log("硬直" + result, LogType.Log);
            if (result)
            {
                beAttackParam.checkDead = !FTConfig.stopTimeFlag;
                SetSequentState(ERoleState.被攻击, beAttackParam);
            }
            else if (!FTConfig.stopTimeFlag)
            {
                CheckDie(beAttackParam.attacker);
            }
            return result;
        }

        private IEnumerator BeATKShake()
        {
            // Four frames alternate +0.1 and -0.1 on Y: up, down, up, down, so the body ends where
            // it started when no step is blocked.
            int num = 4;
            for (int count = 0; count < num; count++)
            {
                int flag = 1;
                if (count % 2 == 1)
                {
                    flag = -1;
                }
                Vector3 offset = new Vector3(0, 1, 0) * flag * 0.1f;
                Vector3 next = transform.position + offset;
                bool shakeFlag = hasBeAttackedShake;
                //在靠近墙壁时修改为不进行抖动,防止出现穿模
                if (shakeFlag && FTGraphic.CheckMapRangeBlock(this, transform.position, next))
                {
                    shakeFlag = false;
                }
                if (shakeFlag)
                {
                    transform.position = next;
                }
                // The slider copies the same offset from its rest position each frame and is reset
                // after the loop.
                if (hpShieldSlider != null)
                {
                    Vector3 localOffset = offset;
                    hpShieldSlider.transform.localPosition = hpSliderPos + localOffset;
                }
                yield return null;
            }
            if (hpShieldSlider != null)
            {
                hpShieldSlider.transform.localPosition = hpSliderPos;
            }
        }

        /// <summary>
        /// 处理防御方向
        /// </summary>
        /// <param name="attacker"></param>
        /// <returns></returns>
        protected virtual BeAttackedDirection HandleDefend(Character attacker)
        {
            // Default only asks for the hit direction; overrides can return Null to parry, which
            // makes BeATK drop the hit.
            BeAttackedDirection direction = GetBeAttackedDirection(attacker);
            return direction;
        }
        #region ------------------------------HP------------------------------
        /// <summary>
        /// 直接伤害
        /// </summary>
        /// <param name="atkValue"></param>
        public override void DirectHarm(int atkValue, Character attacker = null)
        {
            // Skips defence, Ke, effects and stagger: the value goes straight to HP, a number is
            // shown, and death is checked unless time is stopped.
            if (isDead)
            {
                return;
            }
            ReduceHP(atkValue, attacker);
            ShowHarm(atkValue, attacker == null ? 0 : attacker.CharacterId, false);

            if (!FTConfig.stopTimeFlag)
            {
                CheckDie(attacker);
            }
        }

        /// <summary>
        /// 停手减少刻值，打刻类武器相关
        /// </summary>
        /// <param name="attackerId"></param>
        /// <param name="atkVale"></param>
        /// <param name="keHarmRate"></param>
        /// <param name="keReturnRate"></param>
        /// <returns></returns>
        protected virtual int[] ReduceKe(int attackerId, int atkVale, float keHarmRate, float keReturnRate)
        {
            // Result slot 0 is the Ke consumed and slot 1 the HP damage left; with Ke already at
            // zero the whole value goes to HP with no feedback.
            int[] result = new int[] { 0, atkVale };
            EnemyAttribute ea = info.attr;
            if (ea.Ke <= 0)
            {
                return result;
            }
            int keResult = atkVale;
            if (keHarmRate != 0)
            {
                // keHarmRate boosts damage against Ke only, e.g. 100 with 0.5 becomes 150.
                keResult = Mathf.FloorToInt(atkVale * (1 + keHarmRate));
                Log("刻增加伤害(" + keHarmRate + ")" + atkVale + "->" + keResult, LogType.Log);
            }
            //战斗ke处理
            bool nohp = false;
            // Breaking case: Ke 80 against a boosted 150 takes all 80, and HP takes max(0, 100 -
            // 80) = 20, computed from the unboosted value. Otherwise, e.g. Ke 200, Ke drops to 50
            // and HP takes nothing.
            if (ea.Ke <= keResult)
            {
                nohp = true;
                result[0] = ea.Ke;
                result[1] = Mathf.Max(0, atkVale - result[0]);
                ea.Ke = 0;
                UpdateKe(0);
            }
            else
            {
                result[0] = keResult;
                result[1] = 0;
                ea.Ke -= keResult;
                UpdateKe(ea.GetKeRatio());
            }
            VibrateScreen(new Vector3(0, 0.5f, 0));
            Log("扣刻" + result[0] + "，刻破碎" + nohp, LogType.Log);
            // The enemy's world position goes through screen space into UI-camera space for the Ke
            // collect notification.
            Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
            screenPos.z = 0;
            Vector3 worldPos = UIService.uiCamera.ScreenToWorldPoint(screenPos);
            // Collected amount = Ke taken × the table's Ke/HP rate, scaled by 1 + keReturnRate and
            // rounded; a time-soul attacker adds the number of its 空想痒刮 skill, while a Hero
            // attacker plays clip 535 instead.
            float count = result[0] * SingletonMonoBehaviour<TableService>.Instance.GetKeHpRate();
            if (keReturnRate != 0)
            {
                count = Mathf.RoundToInt(count * (1 + keReturnRate));
            }
            if (FTHelper.IsTimeSoul(attackerId))
            {
                BasicAttack skillParam = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing.GetAttack(ERoleState.空想痒刮);
                if (skillParam != null)
                {
                    count += ((PlayerSkill)skillParam).number;
                }
            }
            else if (FTHelper.IsHero(attackerId))
            {
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(535, 1, false);
            }
            Game.Get().SendNotification("CV_KE_COLLECT", new object[] { new SVector3(worldPos), count });
            // A shattered shield shows the 滋啦 head word, places the cached KeBroken effect, plays
            // clip 530 and sends the enemy to idle.
            if (nohp)
            {
                HeadWord(EHeadWord.滋啦);
                GameObject kebroken = SingletonMonoBehaviour<GoCacheService>.Instance.KeBroken;
                kebroken.SetActive(true);
                kebroken.transform.position = modelParent.position;
                StartIdle();
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(530, 1, false);
            }
            // Regeneration starts only when this hit took Ke, left it at zero, and the table gives
            // a positive keReturnInterval.
            if (result[0] > 0 && info.table.keReturnInterval > 0 && info.attr.Ke <= 0)
            {
                StartCoroutine(ReturnKe());
            }
            return result;
        }
        protected virtual IEnumerator ReturnKe()
        {
            // Waits the interval with a wait that accounts for time stops, then refills Ke
            // completely.
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(info.table.keReturnInterval);
            FullKe();
        }
        #endregion
        public Enemy GetSupportTarget()
        {
            // Picks the lowest-HP enemy; if even that one is at full HP it takes the nearest enemy
            // instead, and it falls back to itself when neither exists.
            Enemy target = SingletonMonoBehaviour<EnemyService>.Instance.GetLowestHPEnemy();
            if (target != null && target.GetHpRate() == 1)
            {
                target = SingletonMonoBehaviour<EnemyService>.Instance.GetNearestEnemy(transform);
            }
            if (target == null)
            {
                target = this;
            }
            return target;
        }
        EBloodColor GetNumberColor(int attackerId, bool isCrit)
        {
            // Hero hits show yellow on crit and orange otherwise; all other attackers show deep
            // red on crit and light red otherwise.
            EBloodColor color = EBloodColor.浅红;
            if (FTHelper.IsHero(attackerId))
            {
                color = isCrit ? EBloodColor.黄色 : EBloodColor.橙色;
            }
            else
            {
                color = isCrit ? EBloodColor.深红 : EBloodColor.浅红;
            }
            return color;
        }

        #region 时停相关
        /// <summary>
        /// Hits taken during a time stop, replayed by StopTimeEndHarm; ClearHarmList plays their
        /// effects and empties the list.
        /// </summary>
        private List<HarmStopTime> harmList = new List<HarmStopTime>();
        private IEnumerator StopTimeEndHarm()
        {
            // Every queued hit is attributed to the ShiLing, using one direction for the whole
            // replay and one HarmAccumulation so the shown number totals up.
            ShiLing tori = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
            BeAttackedDirection direction = GetBeAttackedDirection(tori);
            HarmAccumulation harmAccumLation = new HarmAccumulation();
            bool isBoss = FTHelper.IsBoss(CharacterId);
            SingletonMonoBehaviour<InputService>.Instance.ViberateStart();
            for (int i = 0; i < harmList.Count; i++)
            {
                HarmStopTime harmStopTime = harmList[i];
                GameObject beAttackByShiLing = SingletonMonoBehaviour<GoCacheService>.Instance.GetBeAttackByShiLing();
                beAttackByShiLing.transform.position = GetCenterPos();
                beAttackByShiLing.SetActive(true);
                Game.Get().SendNotification("CV_TIMESTOP_HITCOUNT", false);
                // Entries with a negative hpRatio only play their effect, with no stagger, bar
                // update or number.
                if (harmStopTime.hpRatio >= 0)
                {
                    BeAttackParam beAttackParam = new BeAttackParam(tori, harmStopTime.beAttackedMove, direction, false);
                    if (!forbiddenHardStraight)
                    {
                        SetSequentState(ERoleState.被攻击, beAttackParam);
                    }
                    // Bosses report the delayed HP ratio by notification; other enemies drive
                    // their own slider's delay bar.
                    if (isBoss)
                    {
                        Game.Get().SendNotification("CV_BOSSHPDELAY_UPDATE", harmStopTime.hpRatio);
                    }
                    else if (hpShieldSlider)
                    {
                        hpShieldSlider.ReduceHpDelay(harmStopTime.hpRatio);
                    }
                    ShowTimeHarm(harmStopTime.harm, harmStopTime.harmColor, harmAccumLation, harmStopTime.isCRIT);
                }
                harmStopTime.PlayEffect();
                // One hit per frame, so a long list plays out over as many frames as there are
                // entries.
                yield return null;
            }
            SingletonMonoBehaviour<InputService>.Instance.ViberateEnd();
            roleAnima2D.ResumeMotion();
            harmList.Clear();
            // Death is checked only after all hits are replayed and the list is cleared, so the
            // enemy plays every stagger first.
            CheckDie(tori);
        }

        public void ShowHarm(int harm, int attackerId, bool isCrit)
        {
            DialogueMgr dialogueMgr = GameFacade.GetDialogueMgr();
            // Each digit is its own number object, moved right by offset_x before it is placed, or
            // by 0.875 × offset_x when the previous digit was 1. Example for a Hero non-crit 215:
            // x goes 0.15 → 0.55 (2) → 0.95 (1) → 1.30 (5).
            if (FTHelper.IsPlayer(attackerId))
            {
                EBloodColor color = GetNumberColor(attackerId, isCrit);
                string buffer = harm.ToString();
                float position_x = 0F;
                Vector3 scale = Vector3.one * 0.5f;
                float offset_x = 0;
                if (FTHelper.IsHero(attackerId))
                {
                    position_x = 0.15f;
                    offset_x = isCrit ? 0.44f : 0.4f;
                }
                else
                {
                    position_x = -0.55f;
                    scale *= 0.75f;
                    offset_x = isCrit ? 0.44f : 0.3f;
                }
                // A crit overrides the scale to 0.6 for every attacker.
                scale = isCrit ? Vector3.one * 0.6f : scale;
                int start = int.Parse(buffer[0].ToString());
                float random_y = Random.Range(0, 0.5f);
                Vector3 offset = new Vector3(position_x, random_y, 0);
                for (int i = 0; i < buffer.Length; i++)
                {
                    int current = int.Parse(buffer[i].ToString());
                    if (start == 1)
                    {
                        offset += new Vector3(offset_x * 0.875f, 0, 0);
                    }
                    else
                    {
                        offset += new Vector3(offset_x, 0, 0);
                    }
                    start = current;
                    dialogueMgr.ShowNumber(current, modelHead, offset, color).transform.localScale = scale;
                }

                // On a crit, attacker id 2 plays clip 532, and number indexes 10 and 11 are added:
                // one offset up-left from the start, the other after the last digit.
                if (isCrit)
                {
                    if (attackerId == 2)
                    {
                        SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(532, 1, false);
                    }
                    if (start == 1)
                    {
                        offset += new Vector3(offset_x * 0.75f, 0, 0);
                    }
                    else
                    {
                        offset += new Vector3(offset_x * 0.85f, 0, 0);
                    }
                    Vector3 zero = new Vector3(offset_x * 1.4f, 0.3f, 0) + new Vector3(position_x, -0.5f, 0);
                    dialogueMgr.ShowNumber(10, modelHead, zero, color).transform.localScale = scale * 0.8f;
                    dialogueMgr.ShowNumber(11, modelHead, offset, color).transform.localScale = scale;
                }
            }
            else
            {
                // Non-player damage shows as a white number group at the model bottom.
                dialogueMgr.ShowNumbers(harm, modelBottom, EBloodColor.白色, 0.5f);
            }
        }

        /// <summary>
        /// 显示时停伤害
        /// </summary>
        /// <param name="num"> 显示数字 </param>
        /// <param name="harmColor"> harm颜色 </param>
        /// <param name="harmAL"> harm累计 </param>
        /// <param name="isCrit"> 是否暴击 </param>
        private void ShowTimeHarm(int num, EBloodColor harmColor, HarmAccumulation harmAL, bool isCrit)
        {
            // Redraws the running total: it hides the previous digits, adds num to the total and
            // draws it again. Example: 120 then 45 shows 165. A null accumulator shows nothing.
            if (harmAL == null)
            {
                return;
            }
            foreach (var item in harmAL.numGos)
            {
                item.SetActive(false);
            }
            harmAL.numGos.Clear();
            harmAL.harm += num;
            string buffer = harmAL.harm.ToString();
            Vector3 scale = Vector3.one * (isCrit ? 0.6f : 0.5f);
            float position_x = isCrit ? 0.6f : 0.4f;
            float position_y = Random.Range(0, 0.5f);

            DialogueMgr dialogueMgr = GameFacade.GetDialogueMgr();
            for (int i = 0; i < buffer.Length; i++)
            {
                int value = int.Parse(buffer[i].ToString());
                // Digits are evenly spaced by position_x, with a random vertical jitter from 0 to
                // 0.5 below the head.
                Vector3 offset = new Vector3(i * position_x, -0.7f + position_y, 0);
                GameObject go = dialogueMgr.ShowNumber(value, modelHead, offset, harmColor);
                go.transform.localScale = scale;
                harmAL.numGos.Add(go);
            }
            if (isCrit)
            {
                Vector3 offset1 = new Vector3(-1.2f * position_x, 0.3f, 0);
                GameObject go =dialogueMgr.ShowNumber(10, modelHead, offset1, harmColor);
                go.transform.localScale = scale;
                harmAL.numGos.Add(go);

                Vector3 offset2 = new Vector3(buffer.Length * position_x, -0.7f, 0);
                go = dialogueMgr.ShowNumber(11, modelHead, offset2, harmColor);
                go.transform.localScale = scale;
                harmAL.numGos.Add(go);
            }
        }

        public override void TimeStop(bool isStop)
        {
            base.TimeStop(isStop);
            // Stopping pauses the animation and flushes any leftover queued hits. Resuming either
            // replays the queue or resumes motion at once and runs a death check attributed to the
            // ShiLing.
            if (isStop)
            {
                roleAnima2D.PauseMotion();
                ClearHarmList();
            }
            else
            {
                if (harmList.Count > 0)
                {
                    StartCoroutine(StopTimeEndHarm());
                }
                else
                {
                    roleAnima2D.ResumeMotion();
                    CheckDie(SingletonMonoBehaviour<PlayerService>.Instance.ShiLing);
                }
            }
        }
        private void ClearHarmList()
        {
            // Queued effects still play when the list is dropped, so no hit effect from the stop
            // is lost.
            if (harmList.Count > 0)
            {
                foreach (HarmStopTime item in harmList)
                {
                    item.PlayEffect();
                }
                harmList.Clear();
            }
        }
        #endregion
        protected override void HandleTriggerEnter(Collider2D collision)
        {
            // Ignored while a movie runs; otherwise a player touching the trigger becomes the
            // attack target, but only if the enemy has none yet.
            if (FTConfig.IsMovieRunning)
            {
                return;
            }
            if (FTHelper.IsPlayer(collision))
            {
                if (ATKTarget == null)
                {
                    Player player = collision.transform.GetComponentInParent<Player>();
                    if (player != null)
                    {
                        ChangeATKTarget(player, true);
                    }
                }
            }
        }

        /// <summary>
        /// Rest offset of the HP slider under modelHead; BeATKShake adds to it and then restores
        /// it.
        /// </summary>
        protected UnityEngine.Vector3 hpSliderPos = new Vector3(0.25f, 0, 0);

        public void TouchBeTarget(BaseEventData baseEvent)
        {
            // Outside instanced maps a touch does nothing; inside, the ShiLing takes this enemy as
            // its attack target.
            if (MapMgr.currentMapType != EMapType.副本)
            {
                return;
            }
            ShiLing player = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
            if (player != null)
            {
                player.SetAttackTarget(this);
            }
        }

        public void OnMouseEnter()
        {
            // The hover tip shows only while player input is enabled and KBMouseInput.GetR returns
            // true.
            if (InputService.DisablePlayerInput || !KBMouseInput.GetR())
            {
                return;
            }
            if (!beLocked)
            {
                BeLockedTip(true);
            }
        }
        public void OnMouseExit()
        {
            // Exit does not check GetR, so a tip shown earlier is hidden even after that input is
            // released.
            if (InputService.DisablePlayerInput)
            {
                return;
            }
            if (!beLocked)
            {
                BeLockedTip(false);
            }
        }
        #endregion
    }
}
