/*
 * Controls the hero Sid: it picks state objects by action, and for shooting it picks them by
 * equipped weapon. It counts down weapon cooldowns, adds toughness and damage reduction while he
 * attacks or shields, and manages a charge slot that fills from damage and turns the 气动加攻 buff on
 * and off. It also runs a timed automatic reload for the basic weapon that can be cut short.
 * Shooting states are stored per weapon id in stateShootingDic, which CheckAttackCD and
 * SetAttackCD also read. The charge slot's fill is sent out as a "CV_SID_CD_QIJIAN" notification
 * whenever it changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 希德
    /// </summary>
    public class Sid : Hero
    {
        #region 参数
        /// <summary>
        /// Shooting states keyed by weapon id, filled from outside through AddShootingSequent;
        /// adding the same id twice throws.
        /// </summary>
        Dictionary<EItemId, StateSequent> stateShootingDic = new Dictionary<EItemId, StateSequent>();
        public void AddShootingSequent(EItemId weaponItemId, StateSequent state) { stateShootingDic.Add(weaponItemId, state); }
        #endregion

        #region 生命周期
        SpriteRenderer additionSprite;
        Transform modelBullet;
        UISprite bottomBulletSprite;
        UISpriteAnimation bottomFullBulletAnimation;

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();
            // 获取组件
            additionSprite = FTHelper.FindChildNodeComponent<SpriteRenderer>(roleAnima2D.gameObject, "附加帧");
            modelBullet = FTHelper.FindChildNode(gameObject, "弹药");
            bottomBulletSprite = FTHelper.FindChildNodeComponent<UISprite>(modelBullet.gameObject, "progress");
            bottomFullBulletAnimation = FTHelper.FindChildNodeComponent<UISpriteAnimation>(modelBullet.gameObject, "full");
            // Puts the ammo panel 50 sorting steps behind the role so it draws underneath.
            modelBullet.GetComponent<UIPanel>().sortingOrder = roleSortingOrder - 50;
        }

        protected override void GetOrCreateState(ERoleState state, params object[] data)
        {
            // 射击动作是list的
            if (state == ERoleState.射击)
            {
                // For 射击, the first data item must be the weapon id.
                var weaponId = (EItemId)data[0];
                // A registered state for the weapon is reused. On a miss, TryGetValue sets the
                // handler to null, and the switch below builds a new one without storing it. Any
                // weapon not listed leaves the handler null.
                stateShootingDic.TryGetValue(weaponId, out sequentStateHandler);
                if (sequentStateHandler == null)
                {
                    switch (weaponId)
                    {
                        case EItemId.钉枪: sequentStateHandler = new SidStateNailGun(this, state); break;
                        case EItemId.狙击改装: sequentStateHandler = new SidStateJuJi(this, state); break;
                        case EItemId.娃娃改装: sequentStateHandler = new SidStateDoll(this, state); break;
                        case EItemId.盾牌改装: sequentStateHandler = new SidStateShield(this, state); break;
                    }
                }
            }
            else base.GetOrCreateState(state, data);
        }
        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                default: return base.CreateSequentState(state);
                case ERoleState.攻击1: return new SidStateAttack1(this, state);
                case ERoleState.攻击2: return new SidStateAttack2(this, state);
                case ERoleState.攻击3: return new SidStateAttack3(this, state);
                case ERoleState.攻击4: return new SidStateAttack4(this, state);
                case ERoleState.救援: return new SidStateRescue(this, state);
                case ERoleState.守护之矢: return new SidStateShouHuZhiShi(this, state);
                case ERoleState.举盾: return new SidStateLiftShield(this, state);
                //能量构建
                case ERoleState.能量构建: return new SidStateEnergy(this, state);
            }
        }

        protected override void CheckAttackCD()
        {
            base.CheckAttackCD();

            // Each registered shooting state's cooldown goes down by the frame time until it
            // reaches zero or below. The cast expects every stored state to be a StateCombat.
            foreach (var pair in stateShootingDic)
            {
                var attackData = ((StateCombat)pair.Value).attackData;
                if (attackData.nowCooldownDuration > 0f)
                {
                    attackData.nowCooldownDuration -= Time.deltaTime;
                }
            }

            // The 攻击1 cooldown is also reduced here, but only once that state has been created.
            if (stateSequentDic.ContainsKey(ERoleState.攻击1))
            {
                var sword = ((StateCombat)stateSequentDic[ERoleState.攻击1]).attackData;
                if (sword != null && sword.nowCooldownDuration > 0f)
                {
                    sword.nowCooldownDuration -= Time.deltaTime;
                }
            }
        }

        public void SetAttackCD(EItemId weaponId, ERoleState state)
        {
            if (state == ERoleState.射击)
            {
                if (stateShootingDic.ContainsKey(weaponId))
                {
                    var attackData = ((StateCombat)stateShootingDic[weaponId]).attackData;
                    if (attackData != null)
                    {
                        // Restarts the cooldown at its full length, which CheckAttackCD then
                        // counts down.
                        attackData.nowCooldownDuration = attackData.cooldownDuration;
                    }
                }
            }
            else
            {
                // Any state other than 射击 uses the base cooldown setter.
                SetAttackCD(state);
            }
        }

        /// <summary>
        /// 设置基础武器
        /// </summary>
        public override void ChangeBasicWeapon(uint weaponItemId)
        {
            base.ChangeBasicWeapon(weaponItemId);

            var newSkill = new ERoleState[] { };
            // Both thresholds default to 5 and are raised only for 钉枪; a weapon that is in neither
            // case keeps 5 and gets no new attack state.
            yCountThreshold = 5;
            maxYCountThreshold = 5;
            var weapon = (EItemId)weaponItemId;
            switch (weapon)
            {
                case EItemId.钉枪:
                    newSkill = new[] { ERoleState.射击 };
                    yCountThreshold = 10;
                    maxYCountThreshold = 15;
                    weaponInfoBasic.FullBullet(); break;
                case EItemId.希德剑:
                    newSkill = new[] { ERoleState.攻击1 };
                    break;
            }
            foreach (var state in newSkill)
            {
                // An attack state that is already known is skipped, so switching back to a weapon
                // does not add it to allAttacks twice.
                if (!CheckAttack(state))
                {
                    var newAttack = GetAttackData(state, weaponItemId);
                    allAttacks.Add(state, newAttack);
                }
            }
        }

        /// <summary>
        /// 设置强化武器
        /// </summary>
        public override void ChangeRefitWeapon(uint weaponItemId)
        {
            base.ChangeRefitWeapon(weaponItemId);

            //气动
            if (weaponItemId == 13)
            {
                // The slot's size is tied to the current HPBase, so it follows the level; the buff
                // is applied only when at least one charge is already stored.
                weaponInfoRefit.SetAccumurateSlot(info.attr.HPBase);
                if (weaponInfoRefit.bulletCount > 0)
                    AddBuff(EBuff.气动加攻, this);
                // 通知提示气动充能槽的比例
                Stars.Game.Get().SendNotification("CV_SID_CD_QIJIAN", weaponInfoRefit.GetAccumurateRate());
            }
            else
            {
                // Any other refit weapon removes the buff, so it never stays on after switching
                // away.
                info.DeleteBuff((uint)EBuff.气动加攻, this);
            }
        }

        protected override void HandleLevelUp(int newLevel, int newExp, bool levelUp)
        {
            base.HandleLevelUp(newLevel, newExp, levelUp);

            if (levelUp)
            {
                // On level-up, the 气动改装 data is looked up even when it is not equipped, so its
                // slot is resized for the new HPBase before it is used again.
                var weaponData = sceneProxy.WeaponData.GetInfo(CharacterId, (int)EItemId.气动改装);
                if (weaponData != null)
                {
                    weaponData.SetAccumurateSlot(info.attr.HPBase);
                    // A zero-damage accumulate call refreshes the slot against its new size
                    // without adding charge.
                    weaponData.AccumurateHarm(0);
                    if (info.refitId == (int)EItemId.气动改装)
                    {
                        Stars.Game.Get().SendNotification("CV_SID_CD_QIJIAN", weaponData.GetAccumurateRate());
                        if (weaponData.bulletCount == 0)
                            info.DeleteBuff((uint)EBuff.气动加攻, this);
                    }
                }
            }
        }

        /// <summary>
        /// 计算韧性
        /// </summary>
        protected override void CalculateToughness(BeAttackParam beAttackParam)
        {
            base.CalculateToughness(beAttackParam);
            // 1.长牙的所有普攻
            var type = sequentStateHandler.GetType();
            // IsAssignableFrom matches SidStateAttack and every subclass of it, so all attack
            // states get their bonus.
            if (typeof(SidStateAttack).IsAssignableFrom(type))
            {
                float toughnessIncrease = ((SidStateAttack)sequentStateHandler).attackData.toughnessIncrease;
                beAttackParam.toughnessIncrease += toughnessIncrease;
                LogDebug("长牙普攻韧性加成：" + toughnessIncrease + "，总韧性：" + beAttackParam.toughnessIncrease);
            }
            // 2.盾牌正面格挡
            else if (type == typeof(SidStateShield) && beAttackParam.beAttackedDirection == BeAttackedDirection.正面)
            {
                float toughnessIncrease = ((SidStateShield)sequentStateHandler).attackData.toughnessIncrease;
                beAttackParam.toughnessIncrease += toughnessIncrease;
                LogDebug("盾牌正面格挡韧性加成：" + toughnessIncrease + "，总韧性：" + beAttackParam.toughnessIncrease);
            }
        }

        /// <summary>
        /// 计算减伤
        /// </summary>
        protected override void CalculateDef(BeAttackParam beAttackParam)
        {
            // 盾牌强化，%减伤
            base.CalculateDef(beAttackParam);
            // Shield reduction is added only for frontal hits while shielding. For example, a base
            // of 0.1, shield def 0.2 and a strengthen bonus of 0.05 give 0.35.
            if (beAttackParam.beAttackedDirection == BeAttackedDirection.正面 && sequentStateHandler.GetType() == typeof(SidStateShield))
            {
                var def = beAttackParam.defIncrease;
                var shieldDef = weaponConfigRefit.equipTable.def;
                var strengthenRefit = GetStrengthenRefit();
                shieldDef += strengthenRefit == null ? 0 : strengthenRefit.Def;
                beAttackParam.defIncrease += shieldDef;
                Debug.Log("加减伤加成：" + beAttackParam.defIncrease + "=父级加减伤" + def + "+盾牌减伤" + shieldDef);
            }
            // Damage is worked out only after the reduction total is complete, so the shield bonus
            // counts in it.
            CalculateBeHarm(beAttackParam);
        }

        public override void SetSequentState(ERoleState state, params object[] data)
        {
            // A request for the state Sid is already in is ignored.
            if (state != sequentState)
            {
                // While shielding, a 被攻击 request is passed to the shield state and the state is
                // not switched, so the guard is not broken by the hit.
                if (state == ERoleState.被攻击 && sequentStateHandler.GetType() == typeof(SidStateShield))
                {
                    // 盾牌状态，受到伤害表现举盾格挡
                    var beAttackParam = (BeAttackParam)data[0];
                    ((SidStateShield)sequentStateHandler).BeAttacked(beAttackParam);
                    return;
                }

                base.SetSequentState(state, data);
            }
        }

        /// <summary>
        /// 是否可以盾反
        /// </summary>
        public bool ShieldAttacker(RoleCharacter attacker)
        {
            // True only when all three hold: the shield refit is equipped, Sid is in the shield
            // state, and the attacker is in front.
            return info.refitId == (int)EItemId.盾牌改装
                && sequentStateHandler.GetType() == typeof(SidStateShield)
                && GetBeAttackedDirection(attacker) == BeAttackedDirection.正面;
        }

        public override void AddBuff(EBuff buff, Character releaser, int stackCount = 1, params object[] buffData)
        {
            base.AddBuff(buff, releaser, stackCount, buffData);
            // 气动加攻状态颜色
            if (buff == EBuff.气动加攻)
            {
                // The 气动加攻 tint is applied whenever that buff is added, including when it is added
                // again on top of itself.
                roleAnima2D.effectRender.color = FTConfig.qiDongColor;
                additionSprite.color = FTConfig.qiDongColor;
            }
        }

        public override void RemoveBuffUI(uint buffId, string goName)
        {
            base.RemoveBuffUI(buffId, goName);
            if (buffId == (uint)EBuff.气动加攻)
            {
                roleAnima2D.effectRender.color = Color.white;
                additionSprite.color = Color.white;
            }
        }

        /// <summary>
        /// 是否可以守护之矢
        /// </summary>
        public bool AllowShouHuZhiShi()
        {
            if (info.refitId == (int)EItemId.气动改装)
            {
                var strengthenRefit = GetStrengthenRefit();
                // Needs at least one stored charge and a strengthen entry for the refit; only then
                // does the entry's allowShouHuZhiShi flag decide.
                if (weaponInfoRefit.bulletCount <= 0 || strengthenRefit == null)
                    return false;
                return strengthenRefit.allowShouHuZhiShi;
            }
            return false;
        }

        /// <summary>
        /// 伤害累计气动槽
        /// </summary>
        public void AccumurateHarm(int harm)
        {
            // Damage charges the slot only while the 气动改装 refit is equipped.
            if (info.refitId == (int)EItemId.气动改装)
            {
                var beforeBulletCount = weaponInfoRefit.bulletCount;
                if (weaponInfoRefit.AccumurateHarm(harm))
                {
                    // 通知提示气动充能槽的比例
                    Stars.Game.Get().SendNotification("CV_SID_CD_QIJIAN", weaponInfoRefit.GetAccumurateRate());
                    // 没子弹变成有子弹，加攻buff
                    if (beforeBulletCount == 0 && weaponInfoRefit.bulletCount > 0)
                    {
                        AddBuff(EBuff.气动加攻, this);
                    }
                }
            }
        }
        public void ConsumeAccumurate()
        {
            // The notification is sent and the buff check is made only when the weapon reports
            // that a charge was used. The buff is removed when the last charge is gone.
            if (weaponInfoRefit.ConsumeAccumurate())
            {
                // 通知提示气动充能槽的比例
                Stars.Game.Get().SendNotification("CV_SID_CD_QIJIAN", weaponInfoRefit.GetAccumurateRate());
                if (weaponInfoRefit.bulletCount == 0)
                    info.DeleteBuff((uint)EBuff.气动加攻, this);
            }
        }
        #endregion

        #region 钉枪自动装弹
        /// <summary>
        /// Seconds left in the current automatic reload; zero or below when no reload is running.
        /// </summary>
        float leftBulletReloadTime;

        public void FullBasicBullet()
        {
            StartCoroutine(IEFullBasicBullet());
        }
        /// <summary>
        /// Ends a running reload by setting the time left to zero, so the loop in IEFullBasicBullet
        /// exits on its next frame and still refills. Returns false when no reload is running.
        /// </summary>
        public bool FullBasicBulletImmediately()
        {
            if (leftBulletReloadTime > 0)
            {
                leftBulletReloadTime = 0;
                return true;
            }
            return false;
        }

        IEnumerator IEFullBasicBullet()
        {
            var attackData = weaponConfigBasic.GetWeaponAttack(ERoleState.射击);
            // Nothing happens unless the weapon reloads by itself and the full-ammo animation is
            // not already showing; this prevents two reloads running at the same time.
            if (attackData.bulletAutoLoad && !bottomFullBulletAnimation.gameObject.activeSelf)
            {
                // 钉枪强化收益，开局重装时间 = 配置时间 - 强化加减
                var strengthenBasic = GetStrengthenBasic();
                var strengthenReloadTime = strengthenBasic == null ? 0 : strengthenBasic.BulletReloadTime;
                // Reload time is the configured time minus the strengthen bonus, halved in mobile
                // mode; for example, 4 s minus 1 s is 3 s, or 1.5 s on mobile.
                var totalTime = attackData.bulletReloadTime - strengthenReloadTime;
                if (FTConfig.MobileMode)
                {
                    totalTime *= 0.5f;
                }
                // A time of zero or less skips the countdown, the animation and the sounds and
                // refills at once.
                if (totalTime > 0)
                {
                    // 装弹音效
                    AudioSystem.Get().PlayClipByVolumePercent(505u, 1f);
                    // 通知提示重装倒计时
                    Stars.Game.Get().SendNotification("CV_SID_CD_NAILGUN", totalTime);
                    bottomFullBulletAnimation.gameObject.SetActive(true);
                    bottomFullBulletAnimation.frameIndex = 0;
                    // Frames per second is 27 divided by the reload time; for example, 3 s gives
                    // 9, so the animation keeps pace with the countdown.
                    bottomFullBulletAnimation.framesPerSecond = Mathf.RoundToInt(27f / totalTime);
                    bottomFullBulletAnimation.Play();
                    leftBulletReloadTime = totalTime;
                    // The countdown keeps going even while time is stopped.
                    while (leftBulletReloadTime > 0)
                    {
                        yield return null;
                        leftBulletReloadTime -= Time.deltaTime;
                    }
                    bottomFullBulletAnimation.gameObject.SetActive(false);
                    // 装弹完成音效
                    AudioSystem.Get().PlayClipByVolumePercent(506u, 1f);
                }
                // Sets the basic weapon's bullet count straight to full capacity.
                sceneProxy.UpdateBulletCount(CharacterId, weaponInfoBasic.weaponItemId, weaponInfoBasic.bulletCapacity);

                // 钉枪加速状态
                var buff = EBuff.钉枪加速;
                // The speed-up buff needs a strengthen entry for the basic weapon and the buff to
                // be enabled on that weapon, and its stack count is the attack data's number.
                if (strengthenBasic != null && weaponInfoBasic.CheckBuffOpen(buff))
                {
                    AddBuff(buff, this, attackData.number);
                }
            }
        }

        #endregion
    }
}
