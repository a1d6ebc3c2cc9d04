/*
 * Runs the player's companion character and its separation clones through one state-machine class.
 * It builds the skill tables, maps state ids to handler objects, and decides which state changes
 * are allowed. On each update it regenerates HP and gas, reads time-stop input, and runs the
 * hold-to-interact chat with the hero. The isSeparation flag splits behaviour: clones skip buffs,
 * UI notifications and passive skills, lose HP every second, and can die, while the main instance
 * never drops below 1 HP. UI refreshes go out as string notifications through
 * Game.Get().SendNotification. Gas is kept between 0 and maxGas by ChangeGas.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using Stars;

namespace LORVETRO
{
    //Entity类手下掌管玩家角色的所有状态和方法
    //玩家的一切行为数据都从主角集合中获取
    //但是主角集合中的数据变化需要本类中的状态和方法告知视图层
    //整个状态机在主角和分身两个对象中是通用的，部分状态行为由传入的数据区分，并且临时改变

    //玩家主体托莉
    public class ShiLing : Player
    {
        //颜色标识分身
        public Color separationColor { get; set; } = new Color(0.99607843F, 0.48627451F, 0.48627451F, 1f);

        /// <summary>
        /// Both are assigned in InitSkill, with their cooldown reset to 0 so they are usable at
        /// once; ReleaseNormalSkill and ReleaseSpecialSkill run them through ExecuteAttack.
        /// </summary>
        public PlayerSkill normalSkill;
        public PlayerSkill specialSkill;
        /// <summary>
        /// Rebuilt in order by InitSkill: passives first, then the normal skill, the special skill
        /// and the unlocked skills from keSkillSet. The three base actions (contact damage, dodge,
        /// swap) go into allAttacks only and never appear here.
        /// </summary>
        public List<ERoleState> attacksConfigured = new List<ERoleState>();
        /// <summary>
        /// Sized to the passive list on each InitSkill, so its length follows the current skill
        /// data.
        /// </summary>
        protected PlayerSkill[] passiveSkills;
        //绽放特效物体
        public GameObject keBurstEffect;
        /// <summary>
        /// Only set for the main instance in OnAwake; DisplayEventTip checks it before use, so
        /// clones leave it unset.
        /// </summary>
        protected GameObject tipGo;
        //自动回复参数
        protected float autoHpRate;
        protected float attackStateTime = 0;//普攻休闲限制
        protected float maxHpRate = 0.65f;
        //瓶体
        protected const int gasNeed = 1;//技能消耗的最少气体
        /// <summary>
        /// Upper clamp used by ChangeGas and the value FullGas writes; CheckAuto only regenerates
        /// while Gas is below it.
        /// </summary>
        protected int maxGas = 150;//最大容量
        /// <summary>
        /// Divisor of the per-tick gas gain in CheckAuto. With gasRate 1 and a value of 2, each 0.1
        /// s tick adds 1*0.1/2 = 0.05 gas, so one unit takes about 2 s.
        /// </summary>
        protected float autoGasTime;//自动获得气体：持续时间
        protected float autoGasBuff;//自动获得气体：休息奖励
        //互动
        private int rbqCount = 0;
        /// <summary>
        /// Number of held updates before the progress bar appears; SetParam sets it to 0 in the
        /// main city so the bar shows at once.
        /// </summary>
        private int rbqThreshold = 30;
        /// <summary>
        /// Length of the progress bar in updates. With threshold 30, a count of 60 shows (60-30)/60
        /// = 0.5, and the chat fires once the count passes 90.
        /// </summary>
        private int rbqMax = 60;
        /// <summary>
        /// Marks that the interact key was held during an earlier update, so its release is handled
        /// exactly once.
        /// </summary>
        private bool rbqFlag;
        /// <summary>
        /// Time the normal-attack key has been held during time stop. StopTimeY repeats every 0.1 s
        /// while the key stays down.
        /// </summary>
        private float yTime = 0;
        /// <summary>
        /// Throttles CheckAuto to about every 0.1 s. This is a literal in OnUpdate, separate from
        /// buffTimeInterval, so the two must be kept equal or the regeneration per second changes.
        /// </summary>
        private float buffTimeCount;
        /// <summary>
        /// Clone-only timer; every full second of unstopped time drains separationHpReduce HP.
        /// </summary>
        private float separationTimeCount;
        /// <summary>
        /// False while MonitorAddDebuff runs; CheckDeBuffAdd then rejects every debuff.
        /// </summary>
        protected bool addDebuffFlag = true;
        /// <summary>
        /// Tick length used in the HP and gas formulas of CheckAuto.
        /// </summary>
        protected float buffTimeInterval = 0.1f;//自动回复间隔

        public bool isLeaving { get; set; }

        protected override void SetParam()
        {
            // Base parameters are set first so headPos and the gas values here override them.
            base.SetParam();
            headPos = new Vector3(0, 1.65f, 0);
            //休息奖励
            autoGasBuff = TableService.Instance.GetToriAutoGasBuff();
            //自动获得气体持续时间
            autoGasTime = TableService.Instance.GetToriAutoGasTime();
            // Main city uses threshold 0, so holding the interact key shows the progress bar on
            // the first counted update.
            rbqThreshold = MapMgr.currentMapType == EMapType.主城 ? 0 : 30;
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // Only the main instance wires the tip and registers itself as
            // PlayerService.Instance.ShiLing, so a clone never replaces the registered instance.
            if (isSeparation == false)
            {
                //生命自动回复
                autoHpRate = TableService.Instance.GetToriAutoHpRate();
                //可交互提示
                tipGo = GoCacheService.Instance.InteractiveTip;
                // Unity's SetParent keeps world scale by default, which would change the local
                // scale under the head grid. The original local scale is restored after
                // reparenting.
                Vector3 localScale = tipGo.transform.localScale;
                tipGo.transform.SetParent(headGrid.transform);
                tipGo.transform.localScale = localScale;
                tipGo.transform.localPosition = Vector3.zero;
                DisplayEventTip();

                PlayerService.Instance.ShiLing = this;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Without info nothing can be built; InitSkill and the UI calls below all read it.
            if (info == null)
                return;
            InitSkill();
            // Clones only get their skills and tint; HP/gas UI, snacks and the passive burst are
            // main-instance work.
            if (isSeparation == true)
            {
                roleAnima2D.mainSprite.color = separationColor;
                return;
            }

            UpdateHP();
            //技能显示
            Game.Get().SendNotification("CV_SKILL_REFRESH_ALL");
            Game.Get().SendNotification("CV_SHILING_SKILL_DISPLAY", this.playerId);
            //探测气体状态显示
            UpdateGasSetting();
            // In a dungeon, snacks are eaten on entry unless the role UI is open. If the ke gauge
            // is already full, the burst passive starts as a concurrent state.
            if (MapMgr.currentMapType == EMapType.副本)
            {
                if (UIService.Instance.IsOpened(UIName.UIRole) == false)
                    UseSnack();

                if (sceneProxy.CheckKeFull() == true)
                {
                    ReleasePassive((ERoleState)RoleStateShiLing.绽放);
                }
            }
        }

        protected override void HandleDestroy()
        {
            // The burst effect object is hidden on destroy so it does not stay visible in the
            // scene.
            base.HandleDestroy();

            if (keBurstEffect)
            {
                keBurstEffect.SetActive(false);
            }
        }

        //初始化基础技能数据
        public virtual void InitSkill()
        {
            //技能
            SkillInfo data = info.skill;
            //攻击技能
            allAttacks.Clear();
            // Both collections are cleared first because HandleLevelUp calls InitSkill again when
            // the unlocked skill set changes.
            attacksConfigured.Clear();
            // GetAttackData's result is cast to PlayerSkill, so every entry used here must produce
            // a PlayerSkill.
            normalSkill = (PlayerSkill)GetAttackData(data.normalSkill, 0);
            normalSkill.nowCooldownDuration = 0;
            specialSkill = (PlayerSkill)GetAttackData(data.specialSkill, 0);
            specialSkill.nowCooldownDuration = 0;
            //被动技能
            List<ERoleState> passiveList = data.GetPassiveSkills();
            passiveSkills = new PlayerSkill[passiveList.Count];
            for (int i = 0; i < passiveList.Count; i++)
            {
                passiveSkills[i] = (PlayerSkill)GetAttackData(passiveList[i], 0);
                allAttacks.Add(passiveList[i], passiveSkills[i]);
                attacksConfigured.Add(passiveList[i]);
            }
            allAttacks.Add(data.normalSkill, normalSkill);
            attacksConfigured.Add(data.normalSkill);
            allAttacks.Add(data.specialSkill, specialSkill);
            attacksConfigured.Add(data.specialSkill);
            //刻技能
            foreach (RoleStateShiLing keSkill in sceneProxy.PlayerData.keSkillSet)
            {
                // RoleStateShiLing values are cast into the ERoleState space, so unlocked skills
                // share keys with the base states in allAttacks.
                ERoleState state = (ERoleState)keSkill;
                PlayerSkill skill = (PlayerSkill)GetAttackData(state, 0);
                allAttacks.Add(state, skill);
                attacksConfigured.Add(state);
            }
            //托莉基础攻击
            foreach (ERoleState state in new ERoleState[] { ERoleState.接触伤害, ERoleState.闪避, (ERoleState)RoleStateShiLing.置换 })
            {
                // These three are only placed in allAttacks, so GetAttack and CheckAttack can find
                // them (e.g. ReleaseDodge), but they are not listed in attacksConfigured.
                PlayerSkill skill = (PlayerSkill)GetAttackData(state, 0);
                allAttacks.Add(state, skill);
            }
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            // Maps each sequent state id to a dedicated handler object; any id not listed falls
            // back to the base mapping.
            switch (state)
            {
                //托莉状态
                case ERoleState.闲置:
                    return new ToriStateIdle(this, state);
                case ERoleState.闪避:
                    return new ToriStateDodge(this, state);
                case ERoleState.眩晕:
                    return new ToriStateDizzy(this, state);
                case ERoleState.倒地:
                    return new ShiLingStateDown(this, state);
                case ERoleState.被攻击:
                    return new ToriStateBeAttack(this, state);
                case ERoleState.死亡:
                    return new ToriStateDead(this, state);
                case (ERoleState)RoleStateShiLing.休息椅:
                    return new ToriStateRest(this, state);
                case (ERoleState)RoleStateShiLing.火炬:
                    return new ToriStateBoloGrenadet(this, state);
                case (ERoleState)RoleStateShiLing.恐惧:
                    return new ToriStateFear(this, state);
                case (ERoleState)RoleStateShiLing.惩戒:
                    return new ToriStateSlap(this, state);
                case (ERoleState)RoleStateShiLing.置换:
                    return new ToriStateTransposition(this, state);
                case (ERoleState)RoleStateShiLing.刻咏唱:
                    return new ToriStateKeGather(this, state);
                default:
                    return base.CreateSequentState(state);
            }
        }

        protected override StateConcurrent CreateConcurrentState(ERoleState state)
        {
            // The two ke states run as concurrent states, so they run alongside the current
            // sequent state; ReleasePassive starts them through SetConcurrentState.
            switch (state)
            {
                //托莉状态
                case (ERoleState)RoleStateShiLing.刻收集:
                    return new ShiLingStateKeCollect(this, state);
                case (ERoleState)RoleStateShiLing.绽放:
                    return new ShiLingStateKeBurst(this, state);
                default:
                    return base.CreateConcurrentState(state);
            }
        }

        public override bool ForbiddenStateChange(ERoleState newState)
        {
            // A true return blocks the change. While being hit, only idle, dizzy, down, death,
            // bind, 火炬, 恐惧 and 休息椅 may follow; a dodge or attack is refused until the hit state
            // ends.
            if (sequentState == ERoleState.被攻击)
            {
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.眩晕:
                    case ERoleState.倒地:
                    case ERoleState.死亡:
                    case ERoleState.束缚:
                    case (ERoleState)RoleStateShiLing.火炬:
                    case (ERoleState)RoleStateShiLing.恐惧:
                    case (ERoleState)RoleStateShiLing.休息椅:
                        return false;
                }
                return true;
            }
            // While bound, the allowed set is the same as while hit, except that dizzy and bind
            // itself are excluded.
            if (sequentState == ERoleState.束缚)
            {
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.倒地:
                    case ERoleState.死亡:
                    case (ERoleState)RoleStateShiLing.火炬:
                    case (ERoleState)RoleStateShiLing.恐惧:
                    case (ERoleState)RoleStateShiLing.休息椅:
                        return false;
                }
                return true;
            }
            // While down, only idle, death, 火炬 and 休息椅 are allowed; for example, a request for 闪避
            // returns true and is refused.
            if (sequentState == ERoleState.倒地)
            {
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.死亡:
                    case (ERoleState)RoleStateShiLing.火炬:
                    case (ERoleState)RoleStateShiLing.休息椅:
                        return false;
                }
                return true;
            }
            // Dizzy lets 火炬 through without asking the base rules; every other target is decided
            // by the base class.
            if (sequentState == ERoleState.眩晕)
            {
                if (newState == (ERoleState)RoleStateShiLing.火炬)
                {
                    return false;
                }
                return base.ForbiddenStateChange(newState);
            }
            // On the rest bench only idle, down, death and 火炬 are allowed, so skills must first
            // stand the character up (OnUpdate calls StartIdle before time stop).
            if (sequentState == (ERoleState)RoleStateShiLing.休息椅)
            {
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.倒地:
                    case ERoleState.死亡:
                    case (ERoleState)RoleStateShiLing.火炬:
                        return false;
                }
                return true;
            }
            // While in fear, a change to 状态0 is blocked so fear cannot be re-triggered back to
            // back; all other targets go to the base rules.
            if (sequentState == (ERoleState)RoleStateShiLing.恐惧)
            {
                //避免连续恐惧判断
                if (newState == (ERoleState)PlayerState.状态0)
                {
                    return true;
                }
            }
            return base.ForbiddenStateChange(newState);
        }

        public override bool IsAttackable()
        {
            // These five states make the character untargetable; OnUpdate's time-stop key and
            // MonitorChat also read this result as a gate.
            if (sequentState == ERoleState.倒地 ||
                sequentState == (ERoleState)RoleStateShiLing.恐惧 ||
                sequentState == (ERoleState)RoleStateShiLing.休息椅 ||
                sequentState == (ERoleState)RoleStateShiLing.火炬 ||
                sequentState == (ERoleState)RoleStateShiLing.惩戒)
            {
                return false;
            }
            return base.IsAttackable();
        }

        public override bool ChangeATKTarget(Character newTarget, bool checkPath = true, bool checkCell = true)
        {
            //被锁定对象改变则取消原对象的被锁定
            if (ATKTarget != null)
            {
                // A previous target is only unlocked when it differs from the new one, so
                // re-selecting the same enemy keeps its lock.
                if (newTarget != ATKTarget)
                {
                    Enemy lastEnemy = ATKTarget.GetComponent<Enemy>();
                    if (lastEnemy != null)
                        lastEnemy.BeLocked(false);
                }
            }
            return base.ChangeATKTarget(newTarget, checkPath, checkCell);
        }

        public override bool MoveToTarget(Vector3 targetPos, bool isBack = false)
        {
            //岩王帝姬：无法跨越熔岩
            if (MapMgr.nowMapId == EGameMap.Boss关卡陆珊瑚)
            {
                if (FTGraphic.CheckMapRangeBlock(this, gameObject.transform.position, targetPos))
                    return false;
            }
            return base.MoveToTarget(targetPos, isBack);
        }

        public override void TimeStop(bool isStop)
        {
            base.TimeStop(isStop);
            // When time stops and the character is in a state that cannot move, it is forced back
            // to idle.
            if (isStop)
            {
                if (IsMovable() == false)
                {
                    SetSequentState(ERoleState.闲置);
                }
            }
        }

        public override void AddBuff(EBuff buff, Character releaser, int stackCount = 1, params object[] buffData)
        {
            // Clones never receive buffs or debuffs through this path.
            if (isSeparation)
                return;
            base.AddBuff(buff, releaser, stackCount, buffData);
        }

        //检测是否已经Debuff化
        protected override bool CheckDeBuffAdd(EBuff buff, Character releaser, BuffTable buffTable)
        {
            //正在添加debuff
            if (addDebuffFlag == false)
                return false;
            //未Debuff化则吃零食
            if (info.HasBuff(EBuff.栗子牛奶) == false)
                UseSnack(EItemId.栗子牛奶);
            // If no milk buff is active, one milk snack from the pocket is tried first. If the
            // buff is present now, all debuffs are cleared and new ones are refused for
            // buffTable.interval seconds; otherwise the base check decides.
            if (info.HasBuff(EBuff.栗子牛奶))
            {
                //当前已有
                info.ClearAllDeBuff(this);
                StartCoroutine(MonitorAddDebuff(buffTable.interval));
                return false;
            }
            return base.CheckDeBuffAdd(buff, releaser, buffTable);
        }

        //监控添加debuff
        IEnumerator MonitorAddDebuff(float waitTime)
        {
            // The window counts only unstopped time, so it pauses during time stop; the flag is
            // restored once waitTime has accumulated.
            addDebuffFlag = false;
            float timeCount = 0;
            while (timeCount < waitTime)
            {
                yield return null;
                if (FTConfig.stopTimeFlag == false)
                    timeCount += Time.deltaTime;
            }
            addDebuffFlag = true;
        }

        //使用零食
        public bool UseSnack(EItemId fixItemId = EItemId.None)
        {
            //获取口袋中的零食（未指定时排除栗子牛奶和熏兔胃）
            List<ItemData> itemList = GameFacade.GetBagMgr().GetItemListOfPocket(info.pocket);
            // With a fixed id, only the first matching pocket item is taken and the loop stops.
            // Without one, every pocket item except milk and smoked rabbit stomach is eaten.
            List<ItemData> snackData = new List<ItemData>();
            foreach (ItemData item in itemList)
            {
                if (fixItemId != EItemId.None) //指定
                {
                    if (item.itemId == (uint)fixItemId)
                    {
                        snackData.Add(item);
                        break;
                    }
                    continue;
                }
                if (item.itemId == (uint)EItemId.栗子牛奶 || item.itemId == (uint)EItemId.熏兔胃)
                    continue;
                snackData.Add(item);
            }
            return UseSnack(snackData);
        }

        public bool UseSnack(List<ItemData> snackData)
        {
            // An empty or null list returns false before any expression or murmur is shown.
            if (snackData == null || snackData.Count == 0)
                return false;
            bool flag = false;
            string txt = "";
            // Each snack costs one unit from the bag and adds its food buff when buffId > 0. The
            // names are joined with "、" (e.g. "A、B") for the single murmur line shown afterwards.
            foreach (ItemData snack in snackData)
            {
                Log("使用零食Buff" + snack.name, LogType.Log);
                flag = true;
                ItemTable tab = TableService.GetItemTable(snack.itemId);
                if (string.IsNullOrEmpty(txt))
                {
                    txt = LocalizationService.GetItemName(tab);
                }
                else
                {
                    txt += "、" + LocalizationService.GetItemName(tab);
                }
                GameFacade.GetBagMgr().DecreaseItemInBag(snack.itemId, 1, snack.itemType);
                FoodTable food = TableService.GetFoodTable(snack.itemId);
                if (food.buffId > 0)
                    AddBuff((EBuff)food.buffId, this);
            }
            ShowExpress(ECharacterExpress.零食);
            MurmurInfo data = new MurmurInfo(LocalizationService.GetUIText(EUIString.吃零食X, txt), "", 2003u);
            PlayMurmur(data, 0f);
            return flag;
        }

        public void DisplayEventTip()
        {
            // Visibility follows the static tip flag; the head grid is re-sorted even when tipGo
            // is unset.
            if (tipGo)
                tipGo.SetActive(PlayerEventListener.showToriEventTip);
            ResortHeadGrid();
        }

        public override void UpdateHP()
        {
            // Only the main instance drives the HP bar, so clone damage never refreshes it.
            if (isSeparation == false)
                Game.Get().SendNotification("CV_SHILING_HP");
        }

        protected override void ReduceHP(int harm, Character attacker)
        {
            // Zero or negative harm is ignored before the base class applies any damage.
            if (harm <= 0)
                return;
            base.ReduceHP(harm, attacker);
            if (isSeparation == false)
            {
                if (GetHpRate() >= FTConfig.toriHpLevelYellow && GetHpRate() < FTConfig.toriHpLevelYellow)
                {
                    ShowExpress(ECharacterExpress.皱眉);
                }
                //避免玩家角色死亡
                if (info.attr.HP <= 0)
                {
                    info.attr.HP = 1;
                    UpdateHP();
                }
            }
        }

        public override bool CheckDie(Character attacker = null)
        {
            // A clone dies as soon as HP reaches 0, with its dead flag and death state set here;
            // the main instance defers to the base check.
            if (isSeparation)
            {
                if (info.attr.HP <= 0)
                {
                    isDead = true;
                    SetSequentState(ERoleState.死亡);
                    return true;
                }
                return false;
            }
            else
            {
                return base.CheckDie(attacker);
            }
        }

        //获取ShiLing基础回避率
        public virtual float GetMissRate()
        {
           // The result is a plain sum of five terms with no clamp here: e.g. base 0.05 + learned
           // 0.02 + ornament 0 + buff 0.03 + burst 0 = 0.10.
           float missRateBase = info.attr.MissRateBase;
            float player_miss = sceneProxy.GetPlayerAttributeMissRate(playerId, info);
            float ming_miss = 0;
            if (OrnamentMgr.xingYingEffect)
            {
                // The ornament term is only counted while OrnamentMgr.xingYingEffect is on and the
                // ornament is equipped.
                var ming_ = info.ornament.GetOrnamentById(EItemId.形);
                if (ming_ != null)
                    ming_miss = ming_.missRate;
            }
            float buffMissRate = 0;
            BuffInfo buffMV = info.GetBuff(EBuff.烤蘑菇);
            if (buffMV != null)
            {
                buffMissRate = buffMV.table.missRateBuff;
            }
            float skillMissRate = 0;
            // The burst skill is only in allAttacks once InitSkill has registered it, so before
            // unlock this term is 0.
            BasicAttack attack = GetAttack((ERoleState)RoleStateShiLing.绽放);
            if (attack != null)
            {
                skillMissRate = ((PlayerSkill)attack).missRate;
            }
            float finalMissRate =
                missRateBase
                + player_miss
                + ming_miss
                + buffMissRate
                + skillMissRate;
            LogDebug("回避率" + finalMissRate + "=基础回避率" + missRateBase + "+技能学习加成" + player_miss + "+形影加成" + ming_miss + "+Buff加成" + buffMissRate + "+绽放加成" + skillMissRate);
            return finalMissRate;
        }

        public override float[] GetCurrentCrit()
        {
            // Only element 0 of the base result is replaced; the other elements pass through
            // unchanged.
            float[] result = base.GetCurrentCrit();
            float skill_baseCR = result[0];
            float attr_CR = sceneProxy.GetPlayerAttributeCrit(playerId, info);
            float buff_CR = 0;
            BuffInfo buffMV = info.GetBuff(EBuff.阿斯特拉煎鱼);
            if (buffMV != null)
            {
                buff_CR = buffMV.table.critRateBuff;
            }
            float skill_CR = 0;
            BasicAttack attack = GetAttack((ERoleState)RoleStateShiLing.绽放);
            if (attack != null)
            {
                skill_CR = ((PlayerSkill)attack).criteRate;
            }
            // Crit is additive: e.g. skill 0.05 + attribute 0.10 + buff 0.05 + burst 0 = 0.20.
            result[0] = skill_baseCR + attr_CR + buff_CR + skill_CR;
            LogDebug("暴击率" + result[0] + "=属性暴击率" + attr_CR + "+当前技能暴击率" + skill_baseCR + "+Buff暴击率" + buff_CR + "+绽放暴击率" + skill_CR);
            return result;
        }

        public override void BeATK(BeAttackParam beAttackParam)
        {
            base.BeATK(beAttackParam);
            // Murmur triggers fire only for the main instance and only when the attacker has a
            // SwordMan component.
            if (isSeparation == false && beAttackParam.attacker != null)
            {
                SwordMan swordMan = beAttackParam.attacker.GetComponent<SwordMan>();
                if (swordMan != null)
                {
                    EMurmurOpenType openType = EMurmurOpenType.None;
                    //哈德温
                    if (swordMan.CharacterId == 2007)
                    {
                        openType = EMurmurOpenType.被哈德温击中;
                    }
                    else if (swordMan.sequentState == (ERoleState)RoleStateSwordMan.乾坤一掷)
                    {
                        openType = EMurmurOpenType.托莉被雇佣剑客乾坤一掷命中;
                    }
                    if (openType != EMurmurOpenType.None)
                        GameFacade.GetDialogueMgr().HitMurmurCondition(openType);
                }
            }
        }

        protected override void HandleLevelUp(int newLevel, int newExp, bool levelUp)
        {
            // The level table row for the new level supplies the exp needed and the skill points
            // added below.
            PlayerLevelTable levelData = FTConfig.GetPlayerLevelTable(CharacterId, newLevel);
            int levelExp = levelData.expNeed;
            int skillPoint = (int)levelData.skillPoint;
            //影响所有的时灵
            foreach (var playInfo in sceneProxy.PlayerData.infoDic)
            {
                PlayerInfo info = playInfo.Value;
                // Every time-soul entry gets the new exp. On a level-up it also gets the new level
                // attributes, a full HP refill and the skill points.
                if (FTHelper.IsTimeSoul((int)playInfo.Key))
                {
                    var attr = info.attr;
                    attr.NowExp = newExp;
                    if (levelUp) //升级
                    {
                        attr.LevelExp = levelExp;
                        attr.InitLevelAttribute(newLevel);
                        attr.HP = sceneProxy.GetPlayerMaxHp(playInfo.Key);
                        info.skill.AddPoint(skillPoint);
                    }
                }
            }
            if (levelUp)
            {
                //给玩家添加刻，进入副本√
                int keLevel = 0;
                int timeStopLevel = 0;
                HashSet<RoleStateShiLing> keSkillSet = new HashSet<RoleStateShiLing>();
                PlayerData play_data = sceneProxy.PlayerData;
                foreach (ShiLingKeTable keTab in ConfigDataManager.GetDataDictionary<ShiLingKeTable>().Values)
                {
                    if (newLevel >= keTab.level)
                    {
                        if (keTab.id == 1 || keTab.id == 3 || keTab.id == 4)
                            timeStopLevel++;
                        else if (keTab.id == 2)
                            keSkillSet.Add(RoleStateShiLing.以战止战);
                        else if (keTab.id == 5)
                            keSkillSet.Add(RoleStateShiLing.绽放);
                        keLevel++;
                    }
                }
                //刻更新
                if (play_data.keLevel != keLevel)
                {
                    play_data.keLevel = keLevel;
                    string txt = LocalizationService.GetUIText(EUIString.X强化, LocalizationService.GetUIText(EUIText.刻之技艺));
                    Game.Get().SendNotification("CV_TIPTEXT_SHOW", txt);
                }
                //时停次数更新√
                if (play_data.stopTimeMax != timeStopLevel)
                {
                    play_data.stopTimeMax = timeStopLevel;
                    Game.Get().SendNotification("CV_KE_REFRESH");
                    LogOutService.Instance.LogInfo("时停次数最大值更新：" + play_data.stopTimeMax + "->" + timeStopLevel);
                }
                //技能更新
                if (play_data.keSkillSet.Count != keSkillSet.Count)
                {
                    play_data.keSkillSet = keSkillSet;
                    InitSkill();
                    // A burst unlocked mid-dungeon with a full gauge starts now instead of waiting
                    // for the next OnStart.
                    if (keSkillSet.Contains(RoleStateShiLing.绽放) && MapMgr.currentMapType == EMapType.副本
                        && sceneProxy.CheckKeFull() == true)
                    {
                        ReleasePassive((ERoleState)RoleStateShiLing.绽放);
                    }
                }
                //托莉血条更新
                UpdateHP();

                Game.Get().SendNotification("CV_LEVELUP", CharacterId);

                //（托莉）该兄弟升级啦
                GameFacade.GetDialogueMgr().PlayMurmurFixed(18u);
            }

            // The base handler runs last, after all time-soul entries are updated, whether or not
            // a level was gained.
            base.HandleLevelUp(newLevel, newExp, levelUp);
        }

        //托莉休息
        public void HandleRest()
        {
            // The default target is just above the hero. On stairs, vertical input picks the upper
            // or lower end; with no input, the end farther from this character is chosen.
            Hero hero = PlayerService.Instance.Hero;
            Vector3 targetPos = hero.transform.position + new Vector3(0, 0.25f, 0);
            if (hero.nowStair != null)
            {
                Vector3 upP = hero.nowStair.up.position;
                Vector3 downP = hero.nowStair.down.position;
                float v = InputService.GetMoveV();

                if (v > 0)
                {
                    targetPos = upP;
                }
                else if (v < 0)
                {
                    targetPos = downP;
                }
                else
                {
                    Vector3 nowPos = transform.position;
                    float up = Vector3.Distance(nowPos, upP);
                    float dn = Vector3.Distance(nowPos, downP);
                    if (up > dn)
                        targetPos = upP;
                    else
                        targetPos = downP;
                }
            }
            // The character first moves in the 火炬 state, then enters the bench state at targetPos.
            SetSequentState((ERoleState)RoleStateShiLing.火炬, (ERoleState)RoleStateShiLing.休息椅, targetPos);
        }

        public bool autoIdleOnRestEnd { get; set; }


        protected override void OnUpdate()
        {
            if (info == null)
                return;

            base.OnUpdate();

            // Clones take no input; they only lose HP once per second of unstopped time until
            // dead.
            if (isSeparation)
            {
                if (isDead == false && !FTConfig.stopTimeFlag)
                {
                    separationTimeCount += Time.deltaTime;
                    if (separationTimeCount >= 1)
                    {
                        separationTimeCount = 0;
                        DirectHarm(separationHpReduce, null);
                    }
                }
                return;
            }

            //buff监控
            buffTimeCount += Time.deltaTime;
            if (buffTimeCount >= 0.1f)
            {
                buffTimeCount = 0;
                CheckAuto();
            }

            // While hit or down, no input is read at all, including the time-stop key.
            if (sequentState == ERoleState.被攻击 || sequentState == ERoleState.倒地)
                return;
            //时停
            if (MapMgr.currentMapType == EMapType.副本)
            {
                // Time stop is keyboard-only and needs the character to be attackable. From the
                // bench the character stands up first and is then allowed to stop time.
                if (!FTConfig.MobileMode && FTConfig.stopTimeFlag == false
                    && InputService.GetKeyMapInputDown(EKeyMapFunction.时停))
                {
                    bool canTimeStop = IsAttackable();
                    if (sequentState == (ERoleState)RoleStateShiLing.休息椅)
                    {
                        StartIdle();
                        canTimeStop = true;
                    }
                    if (canTimeStop)
                    {
                        PlayerService.Instance.StopTime(true);
                    }
                }

                //时停情况
                if (FTConfig.stopTimeFlag)
                {
                    if (FTConfig.cameraTimeStopLock == false)
                    {
                        //闪避
                        if (!FTConfig.MobileMode && InputService.GetKeyMapInputDown(EKeyMapFunction.闪避))
                        {
                            ReleaseDodge();
                        }
                        //三面梭
                        if (InputService.GetKeyMapInputDown(EKeyMapFunction.普攻))
                        {
                            yTime = 0;
                            StopTimeY();
                        }
                        else if (InputService.GetKeyMapInputKeep(EKeyMapFunction.普攻))
                        {
                            yTime += Time.deltaTime;
                            if (yTime >= 0.1f)
                            {
                                yTime = 0;
                                StopTimeY();
                            }
                        }
                        else
                        {
                            if (yTime != 0)
                            {
                                yTime = 0;
                                StopTimeYEnd();
                            }
                        }
                        if (InputService.GetKeyMapInputDown(EKeyMapFunction.托莉特技))
                        {
                            ReleaseSpecialSkill();
                        }
                    }
                    return;
                }
            }

            if (InputService.DisablePlayerInput)
                return;

            // Holding counts only while the character is on screen and the hero is attackable; at
            // threshold the progress bar opens, and past threshold + max the chat starts.
            if (InputService.GetKeyMapInputKeep(EKeyMapFunction.托莉互动))
            {
                rbqFlag = true;
                if (GameFacade.GetCameraMgr().IsInView(transform.position)
                    && PlayerService.Instance.Hero.IsAttackable())
                {
                    rbqCount++;
                    if (rbqCount > rbqThreshold)
                    {
                        if (!chatOPStart && !chatActive)
                        {
                            DisplayChatOP(true);
                        }
                        operationProgress.RefreshOperationProgress((rbqCount - rbqThreshold) * 1f / rbqMax);
                    }
                    if (rbqCount > (rbqMax + rbqThreshold) && !chatActive)
                    {
                        rbqCount = 0;
                        operationProgress.RefreshOperationProgress(1);
                        StartCoroutine(MonitorChat());
                    }
                }
            }
            else
            {
                // On release: an open progress bar is closed. With no chat active, a tap toggles
                // resting: it leaves the bench toward the hero (plain idle if that point is
                // blocked), or in a dungeon it starts resting. A release after a chat only clears
                // chatActive.
                if (rbqFlag == true)
                {
                    rbqFlag = false;
                    rbqCount = 0;
                    if (chatOPStart)
                    {
                        DisplayChatOP(false);
                    }
                    else if (!chatActive)
                    {
                        if (sequentState == (ERoleState)RoleStateShiLing.休息椅)
                        {
                            Vector3 targetPos = PlayerService.Instance.Hero.transform.position + new Vector3(0, 0.25f, 0);
                            if (FTGraphic.CheckMapPointBlock(this, targetPos) == false)
                                SetSequentState((ERoleState)RoleStateShiLing.火炬, ERoleState.闲置, targetPos);
                            else
                                SetSequentState(ERoleState.闲置);
                            // Leaving the bench restores the default attack target and clears the
                            // rest-end flag.
                            PlayerService.Instance.ToriDefaultATKTarget();
                            autoIdleOnRestEnd = false;
                        }
                        else if (MapMgr.currentMapType == EMapType.副本)
                        {
                            HandleRest();
                        }
                    }
                    else
                    {
                        chatActive = false;
                    }
                }
            }
        }

        public void SkillAddHp(int hp, RoleCharacter target)
        {
            //橙汁增益
            BuffInfo buff = info.GetBuff(EBuff.橘子汁);
            if (buff != null)
            {
                // The orange juice buff scales healing with rounding: hp 100 with hpRate 1.2 heals
                // 120.
                hp = Mathf.RoundToInt(hp * buff.table.hpRate);
            }
            //执行
            target.AddHP(hp, this, true);
        }

        /// <summary>
        /// HP regenerates only on the bench or while the AI follows. The effect object is shown on
        /// the first tick that heals and hidden on the first tick that does not.
        /// </summary>
        protected void CheckAuto()
        {
            bool showHpUp = false;
            //自动回血
            if (sequentState == (ERoleState)RoleStateShiLing.休息椅 || aiState == EAIState.跟随)
            {
                int maxHp = GetMaxHp();
                if (info.attr.HP < maxHp)
                {
                    float hpUp = maxHp * autoHpRate * buffTimeInterval;
                    BuffInfo buff = info.GetBuff(EBuff.烤栗子);
                    if (buff != null)
                    {
                        hpUp *= buff.table.hpRate;
                    }
                    showHpUp = AddHP(Mathf.RoundToInt(hpUp), this, false);
                    if (showHpUp && showHpEffect == false)
                    {
                        showHpEffect = true;
                        hpEffectGo = GoCacheService.Instance.HPIncreaseContinued;
                        hpEffectGo.transform.GetOrAddComponent<FollowTarget>().Init(modelCenter, Vector3.zero);
                        hpEffectGo.SetActive(true);
                    }
                }
            }
            if (showHpUp == false && showHpEffect == true)
            {
                showHpEffect = false;
                if (hpEffectGo)
                    hpEffectGo.SetActive(false);
            }
            //自动回复气体
            if (info.attr.Gas < maxGas)
            {
                float gasRate = 1;
                if (sequentState == (ERoleState)RoleStateShiLing.休息椅)
                {
                    gasRate = this.autoGasBuff;
                }
                BasicAttack attack = GetAttack((ERoleState)RoleStateShiLing.绽放);
                if (attack != null)
                {
                    gasRate *= ((PlayerSkill)attack).gasRate;
                }
                float recoverGas = gasRate * buffTimeInterval / autoGasTime;
                ChangeGas(recoverGas);
            }
        }

        /// <summary>
        /// True from the moment a chat is triggered until the next release of the interact key.
        /// </summary>
        bool chatActive = false;
        /// <summary>
        /// True while the interaction progress bar is shown.
        /// </summary>
        bool chatOPStart = false;
        OperationProgress operationProgress;
        bool showHpEffect = false;
        GameObject hpEffectGo;//托莉回血粒子实例

        void DisplayChatOP(bool flag)
        {
            chatOPStart = flag;
            if (flag)
            {
                // The cached progress object is raised 100 local units each time it is shown, and
                // its component is kept for later refreshes and hiding.
                GameObject opGO = GoCacheService.Instance.OperationProgress;
                opGO.transform.localPosition += new Vector3(0, 100, 0);
                operationProgress = opGO.GetComponent<OperationProgress>();
            }
            operationProgress.DisplayOperationProgress(flag, EOPType.托莉互动);
        }

        IEnumerator MonitorChat()
        {
            Hero heroSI = PlayerService.Instance.Hero;
            if (heroSI == null)
                yield break;
            // The chat is aborted before anything changes if another chat runs, the player lacks
            // control, a target is locked, the character cannot move or be attacked, or the map
            // cannot be left.
            if (FTConfig.chatSign
                || !FTConfig.IsPlayerControllable
                || ATKTarget != null
                || !IsMovable()
                || !IsAttackable()
                || !GameFacade.GetMapMgr().IsLeavable()
                )
                yield break;

            InteractiveEvent inCe = GetComponent<SceneTriggerEvent>().CreateInteractiveIcon(false);
            if (inCe != null)
            {
                // The global chat flag, the frozen AI and the stopped hero hold for the whole
                // walk; a null icon leaves everything unchanged.
                FTConfig.chatSign = true;
                chatActive = true;
                SetAI(EAIState.静止);
                if (heroSI.sequentState == ERoleState.奔跑)
                    heroSI.StartIdle();
                // Walks toward the hero every 0.1 s until within 1.5 units. It then faces the
                // hero, triggers the interaction and closes the bar; the interaction exits 2 s
                // later.
                while (true)
                {
                    if (PlayerService.Instance.GetTwoRoleDistance() < 1.5f)
                    {
                        StopMoving();
                        FaceToCharacter(heroSI);
                        inCe.Trigger();
                        PlayerEventListener.CheckToriEventTip();
                        DisplayChatOP(false);
                        break;
                    }
                    MoveToTarget(heroSI.transform.position);
                    yield return new WaitForSeconds(0.1f);
                }
                yield return new WaitForSeconds(2);
                inCe.Exit();
            }
        }
        //时停三面梭
        public virtual void StopTimeY() { }
        //结束针对三面梭的调用
        public virtual void StopTimeYEnd() { }

        public override void ReleaseDodge()
        {
            // Dodge goes through ReleaseAttack, so CheckAttack and the cooldown rules of
            // ExecuteAttack still apply.
            ReleaseAttack(ERoleState.闪避);
        }

        public virtual ShiLing ReleaseSeparation(string enemyName, Vector3 pos)
        {
            //初始化
            separationGo.name = playerId.ToString() + "分身-" + enemyName;
            // A single clone object is reused. It is moved under the current map, given unit scale
            // and placed at pos.
            separationGo.transform.SetParent(GameFacade.GetMapMgr().nowMapTrans);
            separationGo.transform.localScale = Vector3.one;
            separationGo.transform.position = pos;

            // The clone copies posture and facing. A dead clone is fully revived (info, HP, tint,
            // alive, idle); a live one is just reactivated. Either way it is registered with
            // PlayerService again.
            ShiLing sepSL = separationGo.GetComponent<ShiLing>();
            sepSL.modelPosture = modelPosture;
            sepSL.defaultDirection = currentDirection;
            //复活分身
            if (sepSL.isDead == true)
            {
                sepSL.InitSeparationInfo();
                sepSL.FullHP();
                sepSL.roleAnima2D.mainSprite.color = separationColor;
                sepSL.SetDead(false, true);
                separationGo.SetActive(true);
                sepSL.SetDirection(currentDirection);
                sepSL.StartIdle();
                sepSL.isDead = false;
            }
            else
            {
                separationGo.SetActive(true);
            }
            //注册
            PlayerService.Instance.AddSeparation(sepSL);
            return sepSL;
        }

        //释放基础攻击
        public void ReleaseNormalSkill()
        {
            // The skill-button focus is sent only when the attack actually starts, using the first
            // skill name.
            if (ExecuteAttack(normalSkill))
            {
                Game.Get().SendNotification("CV_SKILL_FOCUS", new object[] { ESkillButtonType.基础技能, info.skill.GetSkillName()[0] });
            }
        }

        //释放特殊技能
        public void ReleaseSpecialSkill()
        {
            // The special skill needs a free state first; on success the focus uses the second
            // skill name.
            if (!IsFree())
                return;

            //发送技能使用过程
            if (ExecuteAttack(specialSkill))
            {
                Game.Get().SendNotification("CV_SKILL_FOCUS", new object[] { ESkillButtonType.特殊技能, info.skill.GetSkillName()[1] });
            }
        }

        public void ReleaseAttack(ERoleState roleState, params object[] data)
        {
            // CheckAttack must pass before the attack is looked up, so unregistered states do
            // nothing.
            if (CheckAttack(roleState))
            {
                BasicAttack attack = GetAttack(roleState);
                ExecuteAttack(attack, data);
            }
        }

        public bool ReleasePassive(ERoleState roleState, params object[] data)
        {
            // Clones and time stop refuse passives; the return value tells whether the concurrent
            // state was set.
            if (isSeparation || FTConfig.stopTimeFlag)
                return false;

            if (CheckAttack(roleState))
            {
                SetConcurrentState(roleState, data);
                return true;
            }
            return false;
        }

        protected virtual bool CheckAttackCondition(BasicAttack attack)
        {
            // Hook for derived classes to add conditions; here every attack passes.
            return true;
        }

        //技能点释放
        protected bool ExecuteAttack(BasicAttack attack, params object[] data)
        {
            if (attack == null)
                return false;

            //冷却时间也会在时停中减少，但是不论如何操作不能再次使用技能
            if (FTConfig.stopTimeFlag == false)
            {
                // Cooldown only blocks outside time stop. During time stop cooldowns are ignored,
                // and repeating the current state whose handler is exactly HongLianStateJiFeng
                // re-triggers its motion instead of restarting it.
                if (attack.nowCooldownDuration > 0)
                {
                    return false;
                }
            }
            else //时停中正处于同一技能时再次触发
            {
                if (sequentState == attack.roleState && sequentStateHandler.GetType() == typeof(HongLianStateJiFeng))
                {
                    ((HongLianStateJiFeng)sequentStateHandler).OnMotion();//重投
                    return true;
                }
            }

            //额外判断条件
            if (!CheckAttackCondition(attack))
            {
                return false;
            }
            //运行
            SetSequentState(attack.roleState, data);
            return true;
        }

        //设置选中敌人为技能目标
        public void SetAttackTarget(Enemy target)
        {
            // A null target clears all locks first. The change skips the path check, and only a
            // successful change locks the enemy and plays the lock sound for a non-null target.
            if (target == null)
            {
                EnemyService.Instance.ClearLocked();
            }

            bool result = ChangeATKTarget(target == null ? null : target, false, true);
            if (result)
            {
                EnemyService.Instance.BeLocked(target);
                //锁定音效
                if (target != null)
                    SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(521u, 1, false, EAudioType.音效, 0);
            }
        }

        protected override void FullAttribute()
        {
            // A full refill of attributes also refills the gas bottle.
            base.FullAttribute();
            FullGas();
        }

        //充满气体
        public void FullGas()
        {
            // Direct assignment skips ChangeGas's checks but still notifies the gas UI.
            info.attr.Gas = maxGas;
            Game.Get().SendNotification("CV_SHILING_GAS_REFRESH");
        }

        //是否气力足够
        public bool CheckGas()
        {
            return info.attr.Gas >= gasNeed;
        }
        //当前气力占比
        public float GetGasRate()
        {
            return info.attr.Gas / maxGas;
        }

        //气瓶改变
        public void ChangeGas(float change)
        {
            PlayerAttribute pa = info.attr;
            // Zero change returns without a notification. A gain is ignored when already full, and
            // a loss when already empty. Gas is clamped before and after: 149.98 + 0.05 becomes
            // 150.03, then 150.
            if (change > 0)
            {
                if (pa.Gas >= maxGas)
                    return;
            }
            else if (change < 0)
            {
                if (pa.Gas <= 0)
                    return;
            }
            else return;
            //避免操作异常
            if (pa.Gas > maxGas)
            {
                pa.Gas = maxGas;
            }
            else if (pa.Gas < 0)
            {
                pa.Gas = 0;
            }
            //操作
            pa.Gas += change;
            //避免操作异常
            if (pa.Gas > maxGas)
            {
                pa.Gas = maxGas;
            }
            else if (pa.Gas < 0)
            {
                pa.Gas = 0;
            }
            Game.Get().SendNotification("CV_SHILING_GAS_REFRESH");
        }

        //刷新气力设定
        public virtual void UpdateGasSetting()
        {
        }

    }
}
