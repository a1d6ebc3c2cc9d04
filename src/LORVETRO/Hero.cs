/*
 * Player-controlled hero: reads movement and button input each update and turns it into dodges,
 * basic attacks, refit weapon actions and target selection, and detects stick-circling gestures
 * that start a spin state. It registers itself with PlayerService on awake, loads its weapons and
 * the dodge attack on start, and updates the low-health screen mask on every HP change. Trigger
 * colliders start story scenes, most of them only once through flags in sceneProxy.OpenData, and
 * resource points are opened directly or handed to the ShiLing to explore. Attacks started through
 * ReleaseAttack are gated by their remaining cooldown.
 */
using System;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class Hero : Player
    {
        /// <summary>
        /// Update counter for a held basic-attack button; reset on each press and after each repeat
        /// attack.
        /// </summary>
        private int yCount = 0;

        /// <summary>
        /// Updates to wait between repeat attacks after the first repeat has fired.
        /// </summary>
        protected int yCountThreshold = 5;

        /// <summary>
        /// Updates to wait after the initial press before the first repeat attack.
        /// </summary>
        protected int maxYCountThreshold = 5;

        /// <summary>
        /// Current limit that yCount must pass; set to maxYCountThreshold on a press, then to
        /// yCountThreshold after each repeat.
        /// </summary>
        private int maxYCount = 0;

        /// <summary>
        /// Counts updates with RT held; a refit fires each time it passes 3.
        /// </summary>
        private int rtCount = 0;

        /// <summary>
        /// True after RT has been held long enough to fire a refit, until RT is no longer held;
        /// while true it steers targeting and blocks the controller target-switch key.
        /// </summary>
        private bool isRtOn = false;

        public Stairs nowStair { get; set; }

        /// <summary>
        /// Quadrant (1 to 4) of each update's diagonal movement input, cleared when input stops,
        /// when a spin is detected, or when the time window runs out.
        /// </summary>
        private List<int> rotationList = new List<int>();

        /// <summary>
        /// Seconds since the gesture window last reset; CheckRotation clears the list once this
        /// passes 1.
        /// </summary>
        private float rotationTime = 0;

        /// <summary>
        /// When false, RT release and RT hold skip their refit calls, while an RT press still
        /// reaches WeaponRefitDown.
        /// </summary>
        public bool allowRefit { get; set; } = true;

        protected override void SetParam()
        {
            base.SetParam();
            headPos = new Vector3(0, 1.75f, 0);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            // Registers as PlayerService's hero; a later Hero instance would replace this one.
            SingletonMonoBehaviour<PlayerService>.Instance.Hero = this;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Without player info none of the weapon, skill or HP setup happens.
            if (info == null)
            {
                return;
            }
            ChangeBasicWeapon(info.weaponId);
            ChangeRefitWeapon(info.refitId);
            InitSkill();
            UpdateHP();
            Game.Get().SendNotification("CV_ITEM_REFRESH");
        }

        /// <summary>
        /// Only the dodge is added here, with its cooldown cleared so it can be used at once.
        /// </summary>
        public void InitSkill()
        {
            var attackList = new List<ERoleState>() { ERoleState.闪避 };
            foreach (var attack in attackList)
            {
                var basicAttack = GetAttackData(attack);
                basicAttack.nowCooldownDuration = 0;
                allAttacks.Add(attack, basicAttack);
            }
        }

        protected override void InitAI()
        {

        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闪避:
                    return new HeroStateDodge(this, state);
                case ERoleState.被攻击:
                    return new HeroStateBeAttack(this, state);
                case ERoleState.死亡:
                    return new HeroStateDead(this, state);
                case ERoleState.爬楼梯:
                    return new HeroStateClimbStair(this, state);
                default:
                    return base.CreateSequentState(state);
            }
        }

        /// <summary>
        /// Returns true to block a change. While being hit only idle, stun, death, bind and stair
        /// climbing may take over; while bound only idle and death may; otherwise the base rule
        /// decides.
        /// </summary>
        public override bool ForbiddenStateChange(ERoleState newState)
        {
            if (sequentState == ERoleState.被攻击)
            {
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.眩晕:
                    case ERoleState.死亡:
                    case ERoleState.束缚:
                    case ERoleState.爬楼梯:
                        return false;
                    default:
                        return true;
                }
            }
            else if (sequentState == ERoleState.束缚)
            {
                if (newState == ERoleState.闲置 || newState == ERoleState.死亡)
                {
                    return false;
                }
                return true;
            }
            return base.ForbiddenStateChange(newState);
        }

        /// <summary>
        /// The 攻击强化 buff is one-shot: its bonus is added to this call's result and the buff is
        /// deleted, so the next call gets only the base value.
        /// </summary>
        protected override float GetAttackBuff()
        {
            var baseAttackBuff = base.GetAttackBuff();
            var buffInfo = info.GetBuff(EBuff.攻击强化);
            if (buffInfo != null)
            {
                var result = baseAttackBuff + buffInfo.attackBuff;
                info.DeleteBuff(buffInfo, this);
                LogDebug("攻击力加成" + result + "=父级加成" + baseAttackBuff + "+单次攻击力加成" + buffInfo.attackBuff);
                return result;
            }
            return baseAttackBuff;
        }

        public void InteractiveResource()
        {
            // Acts only when the player has control and an event is pending; a running hero is set
            // to idle after the event is triggered.
            if (FTConfig.IsPlayerControllable && PlayerEventListener.HasCurrentEvent())
            {
                PlayerEventListener.TriggerCurrentEvent();
                if (sequentState == ERoleState.奔跑)
                {
                    StartIdle();
                }
            }
        }

        public void LtGAction()
        {
            // Only with refit id 15 does this do anything; it detonates the earliest doll from
            // PropService, if there is one.
            if (info.refitId == 15u)
            {
                var doll = SingletonMonoBehaviour<PropService>.Instance.GetEarlestDoll();
                if (doll != null)
                {
                    doll.ExplodeImmediately();
                }
            }
        }

        public override bool IsAttackable()
        {
            // A hero climbing stairs cannot be attacked.
            if (sequentState == ERoleState.爬楼梯)
            {
                return false;
            }
            return base.IsAttackable();
        }

        /// <summary>
        /// Only notifies the UI; no HP value is changed here.
        /// </summary>
        public override void UpdateHP()
        {
            Game.Get().SendNotification("CV_HERO_HP");
        }

        public override bool AddHP(int value, RoleCharacter releaser, bool showEffect = true, GameObject effectGo = null)
        {
            var added = base.AddHP(value, releaser, showEffect, effectGo);
            // The mask is refreshed only when HP was actually added.
            if (added)
            {
                UIGameMaskChange();
            }
            return added;
        }

        public override void FullHP()
        {
            base.FullHP();
            UIGameMaskChange();
        }

        public virtual void ChangeBasicWeapon(uint weaponItemId)
        {
            // The id is stored before loading, so info matches the config and weapon info loaded
            // next.
            info.weaponId = weaponItemId;
            weaponConfigBasic = FTConfig.GetWeaponConfig(CharacterId, weaponItemId);
            weaponInfoBasic = sceneProxy.WeaponData.GetInfo(CharacterId, weaponItemId);
        }

        public override void ChangeRefitWeapon(uint weaponItemId)
        {
            info.refitId = weaponItemId;
            // An id of 0 means no refit, and both references are cleared; for a nonzero id,
            // missing weapon info is created through sceneProxy.InitWeaponInfo.
            if (weaponItemId <= 0u)
            {
                weaponConfigRefit = null;
                weaponInfoRefit = null;
            }
            else
            {
                weaponConfigRefit = FTConfig.GetWeaponConfig(CharacterId, weaponItemId);
                weaponInfoRefit = sceneProxy.WeaponData.GetInfo(CharacterId, weaponItemId);
                if (weaponInfoRefit == null)
                {
                    weaponInfoRefit = sceneProxy.InitWeaponInfo(CharacterId, weaponItemId);
                }
            }
            // Sent in every case, including when the refit was cleared; mobile mode gets one more
            // refresh.
            Game.Get().SendNotification("CV_HERO_REFIT_INIT");
            Game.Get().SendNotification("CV_HERO_REFIT_REFRESH");
            if (FTConfig.MobileMode)
            {
                Game.Get().SendNotification("CV_ETC_REFRESH_REFIT");
            }
        }

        public override void ReleaseDodge()
        {
            // No dodge on stairs or with the 瘸腿 buff; otherwise it still goes through
            // ReleaseAttack and its cooldown check.
            var allowDodge = true;
            if (sequentState == ERoleState.爬楼梯)
            {
                allowDodge = false;
            }
            if (allowDodge && !info.HasBuff(EBuff.瘸腿))
            {
                ReleaseAttack(ERoleState.闪避);
            }
        }

        /// <summary>
        /// Returns false when the attack is not found or still cooling down, and true once the
        /// state change has been requested.
        /// </summary>
        public bool ReleaseAttack(ERoleState roleState)
        {
            var basicAttack = GetAttack(roleState);
            return ExecuteAttack(basicAttack);
        }

        private bool ExecuteAttack(BasicAttack attack)
        {
            if (attack != null && attack.nowCooldownDuration <= 0f)
            {
                SetSequentState(attack.roleState);
                return true;
            }
            return false;
        }

        public bool AllowAttack(ERoleState eRoleState)
        {
            // Looks only at the cooldown; a remaining cooldown of zero or less means the attack is
            // ready.
            return GetAttack(eRoleState).nowCooldownDuration <= 0f;
        }

        protected override void ReduceHP(int harm, Character attacker)
        {
            // Zero or negative harm returns before any HP or UI change.
            if (harm <= 0)
            {
                return;
            }
            var previousHpRate = this.GetHpRate();
            base.ReduceHP(harm, attacker);
            if (!isSeparation)
            {
                UIGameMaskChange();
                // The head expression appears only on the hit that crosses below
                // FTConfig.heroHpLow; e.g. with a threshold of 0.3, going from 0.35 to 0.25 shows
                // it, but a later hit from 0.25 to 0.2 does not. Separated copies skip both the
                // mask and the expression.
                if ((previousHpRate >= FTConfig.heroHpLow) && (this.GetHpRate() < FTConfig.heroHpLow))
                {
                    ShowExpress(ECharacterExpress.头上有包);
                }
            }
        }

        /// <summary>
        /// Above 30% HP the mask is off; at 30% or less it uses speed 1.5, at 20% or less 0.5, and
        /// at 10% or less 0.25. E.g. hpRate 0.15 sends active true with speed 0.5.
        /// </summary>
        public void UIGameMaskChange()
        {
            float maskSpeed = 0.25f;
            bool active = true;
            float hpRate = this.GetHpRate();
            if (hpRate > 0.3)
            {
                active = false;
                maskSpeed = 0f;
            }
            else if (hpRate > 0.2f)
            {
                maskSpeed = 1.5f;
            }
            else if (hpRate > 0.1f)
            {
                maskSpeed = 0.5f;
            }
            Game.Get().SendNotification("CV_UIMASK", new object[] { active, EMaskTyple.受伤, maskSpeed });
        }

        public override BeAttackParam CalculateHarm(AttackParam attackParam)
        {
            var result = base.CalculateHarm(attackParam);
            // The type check is exact, so only a handler whose type is SidStateNailGun itself
            // qualifies, not a subclass; with the critDodgeCD strengthen, a critical hit then
            // resets the dodge cooldown.
            if (result.hitCrit && sequentStateHandler.GetType() == typeof(SidStateNailGun))
            {
                var strengthenBasic = GetStrengthenBasic();
                if (strengthenBasic != null && strengthenBasic.critDodgeCD)
                {
                    ClearAttackCD(ERoleState.闪避);
                }
            }
            return result;
        }

        public override void ClearAttackCD(ERoleState state)
        {
            base.ClearAttackCD(state);
            if (state == ERoleState.闪避)
            {
                // Tells the UI the dodge cooldown is now 0.
                Game.Get().SendNotification("CV_HERO_CD_DODGE", 0f);
            }
        }

        protected override void HandleLevelUp(int newLevel, int newExp, bool levelUp)
        {
            var playerAttribute = info.attr;
            // Experience is stored on every call; level data, full attributes, the HP refresh and
            // the level-up notice happen only on a level up, all before the base handler runs.
            playerAttribute.NowExp = newExp;
            if (levelUp)
            {
                var playerLevelTable = FTConfig.GetPlayerLevelTable(CharacterId, newLevel);
                playerAttribute.LevelExp = playerLevelTable.expNeed;
                playerAttribute.InitLevelAttribute(newLevel);
                FullAttribute();
                UpdateHP();
                Game.Get().SendNotification("CV_LEVELUP", CharacterId);
            }
            base.HandleLevelUp(newLevel, newExp, levelUp);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Counted even while input is disabled, so the gesture window keeps running.
            rotationTime += Time.deltaTime;
            // With input disabled nothing below runs, including the interaction key.
            if (InputService.DisablePlayerInput) return;
            // During time stop, movement gestures and combat input are ignored, but the
            // interaction key further down still works.
            if (!FTConfig.stopTimeFlag)
            {
                var h = InputService.GetMoveH();
                var v = InputService.GetMoveV();
                // Releasing the stick drops any partial gesture.
                if (h == 0 && v == 0)
                {
                    rotationList.Clear();
                }
                else
                {
                    // Quadrants are 1 right-up, 2 right-down, 3 left-down and 4 left-up; input
                    // along a single axis adds nothing but still runs CheckRotation.
                    if (h > 0)
                    {
                        if (v > 0)
                        {
                            rotationList.Add(1);
                        }
                        else if (v < 0)
                        {
                            rotationList.Add(2);
                        }
                    }
                    else if (h < 0)
                    {
                        if (v < 0)
                        {
                            rotationList.Add(3);
                        }
                        else if (v > 0)
                        {
                            rotationList.Add(4);
                        }
                    }
                    CheckRotation();
                }
                // Combat input is read only on maps of type 副本.
                if (MapMgr.currentMapType == EMapType.副本)
                {
                    var rStickH = HandleInput.GetRightStickH();
                    var rStickV = HandleInput.GetRightStickV();
                    var isAiming = false;
                    if (!FTConfig.MobileMode)
                    {
                        if (FTConfig.handlerActive)
                        {
                            // With a controller, the target-switch key cycles targets unless RT
                            // has fired a refit.
                            if (!isRtOn && InputService.GetKeyMapInputDown(EKeyMapFunction.切换目标))
                            {
                                SingletonMonoBehaviour<PlayerService>.Instance.ToriNextATKTarget();
                            }
                        }
                        else if (FTConfig.kbMouseActive)
                        {
                            // With keyboard and mouse, holding the target-switch key means aiming:
                            // the mouse is locked, a left click picks the target at the pointer,
                            // and the rest of the combat input is skipped this update.
                            if (InputService.GetKeyMapInputKeep(EKeyMapFunction.切换目标))
                            {
                                isAiming = true;
                                KBMouseInput.SetMouse(EMouseState.锁定);
                                if (KBMouseInput.GetMouseLeftDown())
                                {
                                    SingletonMonoBehaviour<PlayerService>.Instance.MouseChangeATKTarget(Input.mousePosition);
                                }
                            }
                            else
                            {
                                KBMouseInput.SetMouse(EMouseState.Default);
                            }
                        }
                    }
                    if (!isAiming)
                    {
                        if (InputService.GetKeyMapInputDown(EKeyMapFunction.闪避) && !PlayerEventListener.HasCurrentEvent())
                        {
                            ReleaseDodge();
                        }
                        if (InputService.CheckLtGDown())
                        {
                            LtGAction();
                        }
                        if (InputService.CheckRtDown())
                        {
                            // A press restarts the hold count; a release calls WeaponRefitUp only
                            // when refits are allowed.
                            rtCount = 0;
                            SingletonMonoBehaviour<PlayerService>.Instance.WeaponRefitDown();
                        }
                        else if (InputService.CheckRtUp() && allowRefit)
                        {
                            SingletonMonoBehaviour<PlayerService>.Instance.WeaponRefitUp();
                        }
                        // While RT is held, each time the count reaches 4 WeaponRefit fires (if
                        // allowed) and isRtOn is set; the count then restarts from 0.
                        if (InputService.CheckRt())
                        {
                            rtCount++;
                            if (rtCount > 3)
                            {
                                rtCount = 0;
                                if (allowRefit)
                                {
                                    SingletonMonoBehaviour<PlayerService>.Instance.WeaponRefit();
                                }
                                isRtOn = true;
                            }
                        }
                        else
                        {
                            // Basic attacks are read only while RT is not held.
                            isRtOn = false;
                            if (InputService.GetKeyMapInputDown(EKeyMapFunction.普攻))
                            {
                                // A press attacks at once and arms the first delay; holding then
                                // repeats. With both thresholds at 5, the first repeat comes on
                                // the 6th held update and each later one 6 updates after the last.
                                // Mobile mode gets no repeat attacks.
                                yCount = 0;
                                maxYCount = maxYCountThreshold;
                                SingletonMonoBehaviour<PlayerService>.Instance.WeaponBasic(true);
                            }
                            else if (InputService.GetKeyMapInputKeep(EKeyMapFunction.普攻))
                            {
                                yCount++;
                                if (yCount > maxYCount)
                                {
                                    yCount = 0;
                                    maxYCount = yCountThreshold;
                                    if (!FTConfig.MobileMode)
                                    {
                                        SingletonMonoBehaviour<PlayerService>.Instance.WeaponBasic(false);
                                    }
                                }
                            }
                        }
                        // After a refit has fired, the right stick moves the target (or re-picks
                        // one when centred) on a controller or in mobile mode; otherwise the mouse
                        // moves it.
                        if (isRtOn)
                        {
                            if (FTConfig.handlerActive || FTConfig.MobileMode)
                            {
                                if (rStickH != 0 || rStickV != 0)
                                {
                                    SingletonMonoBehaviour<PlayerService>.Instance.RStickMoveATKTarget(rStickH, rStickV);
                                }
                                else
                                {
                                    SingletonMonoBehaviour<PlayerService>.Instance.RStickChangeATKTarget();
                                }
                            }
                            else
                            {
                                SingletonMonoBehaviour<PlayerService>.Instance.MouseMoveATKTarget();
                            }
                        }
                    }
                }
            }
            // Outside the time-stop check, so interaction also works during time stop.
            if (InputService.GetKeyMapInputDown(EKeyMapFunction.交互))
            {
                InteractiveResource();
            }
        }

        private void CheckRotation()
        {
            // No new spin while already spinning or stunned.
            if (sequentState == ERoleState.旋转 || sequentState == ERoleState.眩晕)
            {
                return;
            }
            // A gesture must finish within the window: once more than 1 second has passed since
            // the last reset, the list is cleared and timing restarts.
            if (rotationTime > 1)
            {
                rotationList.Clear();
                rotationTime = 0;
                return;
            }
            // Consecutive repeats collapse to one digit, and perNumber starts at 0, which never
            // matches a quadrant. E.g. [1,1,2,3,3,4,1,2,3,4,1] becomes "123412341".
            var str = "";
            var perNumber = 0;
            foreach (var quadrant in rotationList)
            {
                if (quadrant != perNumber)
                {
                    str += quadrant.ToString();
                    perNumber = quadrant;
                }
            }
            // Two full turns in a row are needed, starting from any quadrant; the 1-2-3-4 order
            // counts as clockwise and is checked first, so the example above is clockwise.
            var clockwise = str.Contains("12341234") || str.Contains("23412341") || str.Contains("34123412") || str.Contains("41234123");
            var counterClockwise = false;
            if (!clockwise)
            {
                counterClockwise = str.Contains("43214321") || str.Contains("32143214") || str.Contains("21432143") || str.Contains("14321432");
            }
            if (clockwise || counterClockwise)
            {
                rotationList.Clear();
                // The clockwise flag is passed along with the spin state.
                SetSequentState(ERoleState.旋转, clockwise);
            }
        }

        protected override void HandleTriggerEnter(Collider2D collision)
        {
            // No triggers are handled while the map is invalid.
            if (!MapMgr.MapIsValid)
            {
                return;
            }
            // Named triggers match the collider's name; where a flag in OpenData guards a scene,
            // the flag is set before the movie starts, so it plays only once.
            if (collision.name == "凯夏初见")
            {
                if(sceneProxy.OpenData.meetkaiXia == false)
                {
                    sceneProxy.OpenData.meetkaiXia = true;
                    GameFacade.GetEventMgr().PlayMovie("序章-对话/广场-凯夏中毒");
                    StartIdle(EDirection.None);
                }
            }
            else if (collision.name == "凯夏自语")
            {
                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.凯夏入场进入玩家镜头);
            }
            else if (collision.name == "小台词114")
            {
                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.序章离开武器工坊后触发);
            }
            else if (collision.name == "米斯特触发")
            {
                // Plays only while character 106 is not yet open and the bag holds item 4 with
                // count 1; opening the character first keeps the scene from repeating.
                if (sceneProxy.OpenData.CheckCharacterOpen(106) == false)
                {
                    if(GameFacade.GetBagMgr().HasItem(4,1))
                    {
                        sceneProxy.CheckAndOpenCharacter(106);
                        GameFacade.GetEventMgr().PlayMovie("第一章-演出/米斯特出场");
                        StartIdle(EDirection.None);
                    }
                }
            }
            else if (collision.name == "比斯特对话")
            {
                if(sceneProxy.OpenData.CheckCharacterOpen(109)==true)
                {
                    if (sceneProxy.OpenData.biSiTeTalk == false)
                    {
                        sceneProxy.OpenData.biSiTeTalk = true;
                        GameFacade.GetMapMgr().FoundRole(109).FaceToCharacter(this);
                        GameFacade.GetEventMgr().PlayMovie("序章-对话/广场-比斯特对话");
                        StartIdle(EDirection.None);
                    }
                }
            }
            else if (collision.name == "遇到杀手")
            {
                if(sceneProxy.OpenData.meetKiller == false)
                {
                    sceneProxy.OpenData.meetKiller = true;
                    GameFacade.GetEventMgr().PlayMovie("序章-演出/序章-遇到杀手");
                }
            }
            else if (collision.name == "生活区醒来找到托莉")
            {
                // No flag guards this trigger, so the scene plays every time the hero enters it.
                GameFacade.GetEventMgr().PlayMovie("第三章-主线/第三章-20-托莉对话");
                StartIdle(EDirection.None);
            }


            // Tag checks run independently of the name checks above, so one collider can match
            // both.
            if (collision.CompareTag("ResourcePoint"))
            {
                InteractiveResource(collision);
            }
            else if (collision.CompareTag("FuYeKnife"))
            {
                // Expects the tagged collider's parent to carry FuYeKnifeObject; touching it makes
                // that knife disappear.
                collision.transform.parent.GetComponent<FuYeKnifeObject>().Disappear();
            }
        }

        protected override void HandleTriggerExit(Collider2D collision)
        {
            // Leaving a resource point runs the same check as entering it.
            if (collision.CompareTag("ResourcePoint"))
            {
                InteractiveResource(collision);
            }
        }

        private void InteractiveResource(Collider2D collision)
        {
            // Skipped when the player has no control or the map cannot be left.
            if (!FTConfig.IsPlayerControllable || !GameFacade.GetMapMgr().IsLeavable())
            {
                return;
            }
            var resource = collision.GetComponentInParent<ResourceCharacter>();
            // Only resources whose saved status on this map is still 无 are handled.
            if (sceneProxy.saveData.GetResourceStatus(MapMgr.nowMapId, resource.CharacterId) != EResourceStatus.无)
            {
                return;
            }
            var resourcePointData = resource.resourcePoint.resourcePointData;
            // Acts only while the resource model is hidden and its open condition holds;
            // explore-type points send the ShiLing to explore, and do nothing without one, while
            // other points open directly.
            if (!resource.modelGo.activeSelf && CheckResourceOpenCondition(resourcePointData))
            {
                if (resourcePointData.needExplore)
                {
                    var shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                    if (shiLing != null)
                    {
                        shiLing.SetAI(EAIState.探索, resource);
                    }
                }
                else
                {
                    resource.InteractiveResource();
                }
            }
        }

        private bool CheckResourceOpenCondition(MapResourcePoint resourcePoint)
        {
            // Only hidden points with the 感知属性 condition are restricted; e.g. 感知 3 against a
            // conditionValue of 5 gives -2 and blocks, while 5 against 5 passes.
            if (resourcePoint.needCondition && (resourcePoint.resourceOpenType == EResourceOpenType.隐藏显示) && (resourcePoint.showCondition == EResourceShowCondition.感知属性))
            {
                var result = sceneProxy.GetStyleAttribute(EAttributeType.感知) - resourcePoint.conditionValue;
                if (result < 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
