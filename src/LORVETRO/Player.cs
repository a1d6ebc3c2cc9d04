using Stars;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 玩家角色 浮叶-李素素 红莲-曹盼儿
    /// </summary>
    public class Player : RoleCharacter
    {
        /// <summary>
        /// 角色Id
        /// </summary>
        [Header("角色Id")]
        public EPlayerId playerId;

        /// <summary>
        /// 分离角色Id
        /// </summary>
        public EPlayerId separationId;

        /// <summary>
        /// 角色状态信息
        /// </summary>
        public PlayerInfo info;

        /// <summary>
        /// 当前角色出招动作
        /// 攻击=Attack 边状态=Side
        /// </summary>
        protected Dictionary<ERoleState, BasicAttack> allAttacks = new Dictionary<ERoleState, BasicAttack>();

        /// <summary>
        /// 是否是分离
        /// </summary>
        public bool isSeparation { get; set; }

        /// <summary>
        /// 分离惩罚，脱离形体时损血
        /// </summary>
        protected int separationHpReduce;

        protected UIGameRole uIGameRole;

        /// <summary>
        /// 大星灵珠出现时形影的怨灵虚拟
        /// </summary>
        protected GameObject ghostPrefab;

        protected SpriteRenderer characterPic;

        protected GameObject separationGo;

        public int beAtkMax;
        protected List<GameObject> fuYeShiledList = new List<GameObject>();
        protected int lacerationHarm;
        public EPlayerId BodyPlayerId
        {
            get
            {
                if (separationId != 0)
                {
                    return separationId;
                }
                else
                {
                    return playerId;
                }
            }
        }

        /// <summary>
        /// 角色Id
        /// 浮叶=15 红莲=12
        /// </summary>
        public override int CharacterId
        {
            get
            {
                return (int)playerId;
            }
        }

        /// <summary>
        /// 角色名字
        /// </summary>
        public override string CharacterName
        {
            get
            {
                return playerId.ToString();
            }
        }

        protected override string GetModelPath()
        {
            string goName;
            if (separationId != 0)
            {
                goName = separationId.ToString();
            }
            else
            {
                goName = CharacterName;
            }
            return "Animation\\角色\\Player\\" + goName + "\\anima2D.prefab";
        }

        public GameObject xingYingPoint { get; set; }

        public bool hasFuYeShield { get; set; }

        protected override void SetParam()
        {
            roleTag = "Player";
            modelTag = "PlayerBody";
            hasShadow = true;
            // 红莲是主体角色的时候,下落时不直接死亡
            isSeparation = separationId != 0;
            if (!isSeparation)
            {
                isBottomColliderTrigger = false;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            characterPic = roleAnima2D.gameObject.FindChildNodeComponent<SpriteRenderer>("帧");
            lacerationHarm = SingletonMonoBehaviour<TableService>.Instance.GetLacerationHarm();
            if (!isSeparation)
            {
                Transform art = this.gameObject.FindChildNode("形影箭头");
                if (art)
                {
                    xingYingPoint = ResourceMgr.GetGameObject("Animation\\特效\\形影指示\\形影指示.prefab", art, "XingYing");
                    xingYingPoint.transform.localScale = new Vector3(1, 1f / FTConfig.ovalLWTextureRatio, 1f);
                }
                if (MapMgr.currentMapType == EMapType.副本)
                {
                    SingletonMonoBehaviour<GoCacheService>.Instance.InitPlayerGo(playerId);
                }
                UIGame uIGame = (UIGame)SingletonMonoBehaviour<UIService>.Instance.GetUIBaseByName(UIName.UIGame);
                uIGameRole = uIGame.uiRole;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!isSeparation)
            {
                Game.Get().SendNotification("CV_LEVELUP", CharacterId, null);
            }
        }

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitAttribute()
        {
            if (isSeparation)
            {
                InitSeparationInfo();
                return;
            }
            info = sceneProxy.GetPlayerInfo(playerId);
            if(info != null)
            {
                if(MapMgr.currentMapType == EMapType.主城)
                {
                    info.buffDic.Clear();
                }
                else
                {
                    // 清除场景内Buff
                    HashSet<uint> removeBuffIds = new HashSet<uint>();
                    foreach (var id in info.buffDic.Keys)
                    {
                        if(id != (uint)EBuff.希德灵珠效果)
                        {
                            removeBuffIds.Add(id);
                        }
                    }
                    if(removeBuffIds.Count > 0)
                    {
                        foreach (var id in removeBuffIds)
                        {
                            info.buffDic.Remove(id);
                        }
                    }
                    RefreshBuffUI();
                }
                // 刷新饰品信息
                GameFacade.GetOrnamentMgr().RefreshOrnament();

                if(FTConfig.runningMode != ERunningMode.测试演出 && MapMgr.lastMapType == EMapType.主城 && MapMgr.currentMapType == EMapType.副本)
                {
                    var playerStatistics = new PlayerStatistics(playerId, info.attr.Level, this.GetMaxHp(), this.GetAttackValue());
                    SingletonMonoBehaviour<SaveService>.Instance.AddStatistics(playerStatistics);
                }
            }
        }
        /// <summary>
        /// 匀速移动
        /// 改变喵的碰撞状态
        /// </summary>
        protected override IEnumerator IEUniform(Vector3 target, float speed, float moveTime)
        {
            TriggerCollider(true);
            yield return base.IEUniform(target, speed, moveTime);
            TriggerCollider(false);
        }
        /// <summary>
        /// 初始化分离状态
        /// </summary>
        protected void InitSeparationInfo()
        {
            PlayerInfo mainInfo = sceneProxy.GetPlayerInfo(separationId);
            info = (PlayerInfo)mainInfo.DepthClone();
            info.ornament.tableDic = mainInfo.ornament.tableDic;
            separationHpReduce = Mathf.RoundToInt(this.GetMaxHp() / 15f);
        }

        protected override void CreateMiniMapIcon()
        {
            miniMapIcon = ResourceMgr.GetGameObject("Prefabs\\MapIco\\" + BodyPlayerId.ToString() + ".prefab", modelParent);
            FTConfig.ScaleMinimapIcon(miniMapIcon, 0.8f);
        }

        /// <summary>
        /// 创建状态
        /// </summary>
        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.闲置: return new PlayerStateIdle(this, state);
                case ERoleState.奔跑: return new PlayerStateRunning(this, state);
                case ERoleState.倒退: return new PlayerStateBacking(this, state);
                case ERoleState.旋转: return new StateRotation(this, state);
                case ERoleState.束缚: return new PlayerStateBound(this, state);
            }
            return base.CreateSequentState(state);
        }

        public override bool ForbiddenStateChange(ERoleState newState)
        {
            if (sequentState == ERoleState.死亡)
            {
                if (isSeparation)
                {
                    if (newState == ERoleState.闲置)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return base.ForbiddenStateChange(newState);
        }

        public virtual bool IsAttackable()
        {
            if (sequentState == ERoleState.死亡)
            {
                return false;
            }
            return true;
        }

        public bool IsAttacking()
        {
            if ((int)sequentState % 100 > FTConfig.commonSkillStart)
            {
                return true;
            }

            return false;
        }

        public virtual void ReleaseDodge()
        {
        }

        protected virtual void FullAttribute()
        {
            this.FullHP();
        }

        public override void TimeStop(bool isStop)
        {
            base.TimeStop(isStop);
            if (playerId == EPlayerId.红莲 || playerId == EPlayerId.浮叶)
            {
                return;
            }
            if (isStop)
            {
                roleAnima2D.PauseMotion();
            }
            else
            {
                roleAnima2D.ResumeMotion();
            }
        }

        #region Buff && Debuff

        public override void AddBuff(EBuff buff, Character releaser = null, int stackCount = 1, params object[] buffData)
        {
            bool addBuff = true;
            if (buff == EBuff.洁身自好)
            {
                info.ClearAllDeBuff(this);
                this.ClearAttackCD(ERoleState.闪避);
            }
            else
            {
                BuffTable buffTable = TableService.GetBuffTable((uint)buff);
                if (buffTable.buffType == 2)
                {
                    addBuff = CheckDeBuffAdd(buff, releaser, buffTable);
                }
            }
            if (addBuff)
            {
                BuffInfo addedBuff = info.AddBuff(buff, this, releaser, stackCount, buffData);
                if (addedBuff != null)
                {
                    //特殊Buff
                    if (buff == EBuff.烤栗子 || buff == EBuff.烤蘑菇)
                    {
                        this.transform.localScale = Vector3.one * addedBuff.table.scaleRate;
                    }

                    if (addedBuff.attackBuff > 0)
                    {
                        if (buff == EBuff.气动加攻 || buff == EBuff.气动热力强化)
                        {
                            var go = SingletonMonoBehaviour<GoCacheService>.Instance.BuffAttackEnhance;
                            go.SetActive(true);
                            go.transform.GetOrAddComponent<FollowTarget>().Init(modelParent, Vector3.zero);
                        }

                        var go2 = SingletonMonoBehaviour<GoCacheService>.Instance.AttackEnhance;
                        go2.SetActive(true);
                        go2.transform.GetOrAddComponent<FollowTarget>().Init(modelParent, Vector3.zero);
                    }
                    if (addedBuff.table.buffType == 2 && releaser != null && releaser.CharacterId.IsEnemy())
                    {
                        SingletonMonoBehaviour<PlayerService>.Instance.ToriDefaultATKTarget((Enemy)releaser);
                    }
                }
            }
        }

        protected virtual bool CheckDeBuffAdd(EBuff buff, Character releaser, BuffTable buffTable)
        {
            if (releaser != null && releaser.CharacterId.IsEnemy() && sceneProxy.BagData.CheckEntrySetOpen(1, info.ornament))
            {
                ((Enemy)releaser).AddBuff(buff, this);
            }
            return true;
        }

        #endregion

        #region 等级/属性

        /// <summary>
        /// 经验增加
        /// 处理升级
        /// </summary>
        public void UpdateLevel(int expNum)
        {
            int maxLevel = SingletonMonoBehaviour<TableService>.Instance.GetMaxPlayerLevel();
            int oldLevel = info.attr.Level;
            if (FTConfig.IsDemo)
            {
                maxLevel = 5;
            }
            int nowExp = info.attr.NowExp;
            int levelNeedExp = FTConfig.GetPlayerLevelTable(CharacterId, oldLevel).expNeed;
            nowExp += expNum;
            if (oldLevel >= maxLevel && nowExp >= levelNeedExp)
            {
                nowExp = levelNeedExp;
                levelNeedExp += 1;
            }
            bool levelUp = false;
            while (nowExp >= levelNeedExp)
            {
                nowExp -= levelNeedExp;
                Log("等级提升 " + oldLevel + "-" + (oldLevel + 1), LogType.Log);
                oldLevel += 1;
                HandleLevelUp(oldLevel, nowExp, true);
                levelUp = true;
                //升级特效
                var goLevelUp = SingletonMonoBehaviour<GoCacheService>.Instance.LevelUp;
                goLevelUp.SetActive(true);
                goLevelUp.transform.SetParent(this.modelBottom);
                goLevelUp.transform.localPosition = Vector3.zero;
                goLevelUp.transform.localScale = Vector3.one;

                //菊花店开业
                if (playerId == EPlayerId.希德)
                {
                    GameFacade.GetTrackMgr().CheckMission(EMissionCondition.等级升级, oldLevel);
                }

                if (oldLevel >= maxLevel)
                {
                    Log("已满级", LogType.Log);
                    break;
                }
                levelNeedExp = FTConfig.GetPlayerLevelTable(CharacterId, oldLevel).expNeed;
            }
            if (levelUp)
            {
                this.ShowExpress(ECharacterExpress.升级);
            }
            else
            {
                HandleLevelUp(oldLevel, nowExp, false);
            }
        }

        protected virtual void HandleLevelUp(int newLevel, int newExp, bool levelUp)
        {
            if (levelUp)
            {
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(421, 1f, false, EAudioType.音效);
            }
        }

        /// <summary>
        /// 属性增加
        /// </summary>
        public void UpdateRadarAttribute(EAttributeType attributeType)
        {
            var go = SingletonMonoBehaviour<GoCacheService>.Instance.AttributeUp;
            go.SetActive(true);
            go.transform.SetParent(this.headGrid.transform);
            go.transform.localPosition = new Vector3(0, 0.1f, 0);
            go.transform.GetOrAddComponent<ObjectScale>().Scale(Vector3.one * 0.004f);
            var attLabel = go.FindChildNodeComponent<UISprite>("属性");
            attLabel.spriteName = attributeType.ToString();
            if (FTHelper.IsHongShanLin(MapMgr.nowMapId))
            {
                attLabel.color = new Color(170f / 255f, 170f / 255f, 170f / 255f, 1);
            }
            else
            {
                attLabel.color = Color.white;
            }
            ResortHeadGrid();
            SingletonMonoBehaviour<TimerService>.Instance.RunDeday(3f, () =>
            {
                go.SetActive(false);
                ResortHeadGrid();
            });
        }

        #endregion

        #region Buff获取属性加成

        #region 速度

        /// <summary>
        /// 角色当前移动速度
        /// 速度=(基础速度+Buff加成)*身法
        /// </summary>
        public override float GetMoveSpeed()
        {
            float speedRate = 0f;
            //=剧毒Debuff变成弱化=
            BuffInfo lameBuf = info.GetBuff(EBuff.瘸腿);
            if (lameBuf != null)
            {
                speedRate += lameBuf.table.speedBuff;
            }
            //=剧毒Debuff变成弱化=
            BuffInfo slowBuf = info.GetBuff(EBuff.减速);
            if (slowBuf != null)
            {
                speedRate += slowBuf.table.speedBuff;
            }
            //=洁身自好=
            BuffInfo goodCleanliness = info.GetBuff(EBuff.洁身自好);
            if (goodCleanliness != null)
            {
                speedRate += goodCleanliness.table.speedBuff;
            }
            //=急速齿轮=
            BuffInfo speedGear = info.GetBuff(EBuff.急速齿轮);
            if (speedGear != null)
            {
                speedRate += speedGear.table.speedBuff;
            }
            //=钉枪购买=
            var nailGunBuffStackList = info.GetBuffStack(EBuff.钉枪加速);
            if (nailGunBuffStackList.Count > 0)
            {
                speedRate += (nailGunBuffStackList.Count * nailGunBuffStackList[0].table.speedBuff);
            }

            float deBuffRate = info.HasBuff(EBuff.醉酒) ? -1 : 1;
            float agilityAttack = info.attr.GetAGI();

            return info.attr.MoveSpeedBase * (1 + speedRate) * agilityAttack * deBuffRate;
        }
        #endregion

        #region 基础战斗属性
        /// <summary>
        /// 攻击力
        /// 独立数值=角色当前攻击力+Buff攻击力+驱魔带加成
        /// 修改为攻击力
        /// 实际攻击力=独立数值*身法+武器攻击力
        /// </summary>
        public override int GetAttackValue()
        {
            return info.attr.GetATK();
        }

        /// <summary>
        /// 从Buff获得攻击加成
        /// </summary>
        /// <returns></returns>
        protected override float GetAttackBuff()
        {
            float buffAttackerAttackRate = info.GetBuffAttack();
            Equip equipBasic = this.GetStrengthenBasic();
            float attackStrengthenRate = equipBasic == null ? 0 : equipBasic.AtkBuff;
            Equip equipRefit = this.GetStrengthenRefit();
            float attackStrengthenRateRefit = equipRefit == null ? 0 : equipRefit.AtkBuff;
            float ornamentEnhanceAttack = info.attr.ATKRateAddition;
            float attackValue = attackStrengthenRate + attackStrengthenRateRefit + buffAttackerAttackRate + ornamentEnhanceAttack;
            LogDebug("攻击力加成" + attackValue + "=基础武器加成" + attackStrengthenRate + "+改装武器加成" + attackStrengthenRateRefit + "+饰品强化加成" + ornamentEnhanceAttack + "+Buff攻击力加成" + buffAttackerAttackRate);
            return attackValue;
        }
        #endregion

        #region 暴击
        public override float[] GetCurrentCrit()
        {
            // base[0] 暴击概率 [1] 暴击伤害
            float[] data = base.GetCurrentCrit();
            float ornamentEnhanceC = info.attr.CritRateAddition;
            if (ornamentEnhanceC != 0)
            {
                data[0] += ornamentEnhanceC;
            }
            return data;
        }
        #endregion

        #region 血量最大值
        /// <summary>
        /// 最大HP=玩家固定血量+Buff血量倍率+武器装备血量倍率+突破血量
        /// </summary>
        public override int GetMaxHp()
        {
            return this.info.GetMaxHp(sceneProxy.saveData);
        }

        public override float GetHpRate()
        {
            return info.attr.HP * 1f / GetMaxHp();
        }

        /// <summary>
        /// 最大血量，血量数值加满
        /// </summary>
        public override void FullHP()
        {
            this.info.attr.HP = GetMaxHp();
            UpdateHP();
        }

        /// <summary>
        /// 扣除HP
        /// </summary>
        protected override void ReduceHP(int harm, Character attacker)
        {
            if (harm <= 0)
            {
                return;
            }
            OrnamentTable ot = this.info.ornament.GetOrnamentById(EItemId.最后守护);
            // 10-5=5 5/10 扣血前最后守护存在血量为50%以上
            float hpRateAgo = 0;
            if (ot != null)
            {
                hpRateAgo = GetHpRate();
            }
            this.info.attr.HP -= harm;
            Log("失血" + harm + "，剩余血量" + this.info.attr.HP, LogType.Log);

            if (SaveService.SystemSave.showHarm)
            {
                GameFacade.GetDialogueMgr().ShowNumbers(harm, this.modelHead, EBloodColor.红色);
            }

            //扣除HP后
            //10-6=4 4/10 扣血后最后守护存在血量为50%以下
            if (ot != null && hpRateAgo >= ot.param1 && GetHpRate() < ot.param1)
            {
                int maxHp = GetMaxHp();
                this.info.attr.HP = Mathf.RoundToInt(maxHp * ot.hpRate);
                LogDebug("最后守护回血，比例" + ot.hpRate);
                //被击退攻击者
                if (attacker != null && attacker.CharacterId.IsEnemy())
                {
                    ((Enemy)attacker).BeAttackMove(attacker.transform.position, ot.param2);
                }
            }
            UpdateHP();
        }

        public override bool AddHP(int value, RoleCharacter releaser = null, bool showEffect = true, GameObject effectGo = null)
        {
            int maxHp = this.GetMaxHp();
            if (info.attr.HP >= maxHp)
            {
                return false;
            }
            if (releaser != null && releaser.CharacterId.IsPlayer())
            {
                var releaserOrnamentTable = ((Player)releaser).info.ornament.GetOrnamentById(EItemId.医者之证);
                if (releaserOrnamentTable != null)
                {
                    value = Mathf.RoundToInt(value * (1f + releaserOrnamentTable.hpRate));
                }
            }
            this.info.attr.HP += value;
            if (this.info.attr.HP > maxHp)
            {
                this.info.attr.HP = maxHp;
            }
            UpdateHP();
            return base.AddHP(value, releaser, showEffect, effectGo);
        }

        public void CreateFuYeShield(float shieldLiveTime,int count,float hpRate)
        {
            //回血
            int value = Mathf.RoundToInt(hpRate * this.GetMaxHp());
            this.AddHP(value, this);

            //护盾
            if (hasFuYeShield)
            {
                return;
            }
            StartCoroutine(FuYeShield(shieldLiveTime, count));
        }

        private IEnumerator FuYeShield(float shieldLiveTime, int count)
        {
            hasFuYeShield = true;
            yield return new WaitForSeconds(3 / (float)FTConfig.FrameRate);
            fuYeShiledList.Clear();
            for (int i = 0;i < count;i++)
            {
                var shieldGo = SingletonMonoBehaviour<GoCacheService>.Instance.FuYeSupportShield;
                shieldGo.SetActive(true);
                float direction = i % 2 == 0 ? 1 : -1;
                float xpos = -direction * 0.7f * (1 + Mathf.FloorToInt(i / 2f));
                shieldGo.transform.GetOrAddComponent<FollowTarget>().Init(this.modelCenter, new Vector3(xpos, 0, 0));
                shieldGo.transform.localScale = new Vector3(direction, 1, 1) * 1.5f;
                fuYeShiledList.Add(shieldGo);
            }
            float shieldTime = 0;
            while (hasFuYeShield && shieldTime < shieldLiveTime)
            {
                yield return null;
                shieldTime += Time.deltaTime;
            }
            if (hasFuYeShield)
            {
                DestroyAllFuYeShield();
            }
        }

        public void DestroyAllFuYeShield()
        {
            hasFuYeShield = false;
            foreach (var shieldGo in fuYeShiledList)
            {
                DestroyFuYeShield(shieldGo);
            }
            fuYeShiledList.Clear();
        }

        private void DestroyFuYeShield(GameObject shieldGo)
        {
            var explode = SingletonMonoBehaviour<GoCacheService>.Instance.FuYeSupportExplode;
            explode.SetActive(true);
            explode.transform.position = shieldGo.transform.position;
            GameObject.Destroy(shieldGo);
        }

        #endregion
        #endregion

        public override void RefreshBuffUI()
        {
            Game.Get().SendNotification("CV_BUFF_REFRESH", CharacterId, null);
        }

        public override void ExtendBuffUI(string goName)
        {
            Game.Get().SendNotification("CV_BUFF_TIMEEXTEND", new object[] { goName, CharacterId }, null);
        }


        public override void CreateBuffUI(BuffInfo buffInfo, Character releaser)
        {
            uIGameRole.CreateBuff(buffInfo, CharacterId, releaser);
        }

        public override void RemoveBuffUI(uint buffId, string goName)
        {
            Game.Get().SendNotification("CV_BUFF_REMOVE", new object[] { goName, CharacterId }, null);
        }
        #region 伤害

        /// <summary>
        /// 直接伤害
        /// </summary>
        public override void DirectHarm(int atkValue, Character attacker = null)
        {
            if (isDead)
            {
                return;
            }
            ReduceHP(atkValue, attacker);
            CheckDie(attacker);
        }

        public void BeHarmByLaceration(Character attacker = null)
        {
            DirectHarm(lacerationHarm, attacker);
            var go = SingletonMonoBehaviour<GoCacheService>.Instance.BuffLaceration;
            go.SetActive(true);
            go.transform.GetOrAddComponent<FollowTarget>().Init(modelCenter, Vector2.zero);
        }

        private IEnumerator hitColorChange()
        {
            characterPic.color = Color.red;
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.3f);
            characterPic.color = Color.white;
        }

        #endregion

        #region 动作相关

        /// <summary>
        /// 某种攻击状态是否存在
        /// </summary>
        public BasicAttack GetAttack(ERoleState roleState)
        {
            if (CheckAttack(roleState))
            {
                return allAttacks[roleState];
            }
            return null;
        }

        public bool CheckAttack(ERoleState roleState)
        {
            return allAttacks.ContainsKey(roleState);
        }

        public override BasicAttack GetAttackData(ERoleState RoleState, uint weaponItemId = 0)
        {
            BasicAttack attack = null;
            PlayerConfigItem pci = FTConfig.GetPlayerConfigItem((int)BodyPlayerId);
            foreach (PlayerPhysics pp in pci.physics)
            {
                if (pp.roleState == RoleState)
                {
                    if (weaponItemId == 0)
                    {
                        attack = pp;
                        break;
                    }
                    if (pp.weaponItemId == weaponItemId)
                    {
                        attack = pp;
                        break;
                    }
                }
            }
            foreach (PlayerSkill ps in pci.skills)
            {
                if (ps.roleState == RoleState)
                {
                    attack = ps;
                    break;
                }
            }
            if (attack != null && isSeparation)
            {
                return FTHelper.DepthClone(attack) as BasicAttack;
            }
            return attack;
        }

        #endregion

        /// <summary>
        /// 硬直处理
        /// </summary>
        protected override bool HandleHardStraight(BeAttackParam beAttackParam)
        {
            bool inHardStraight = info.attr.IsHardStraight(beAttackParam.beHarm, beAttackParam.toughnessIncrease, this.GetMaxHp());
            Log("硬直" + inHardStraight, LogType.Log);
            if (inHardStraight)
            {
                SetSequentState(ERoleState.被攻击, beAttackParam);
            }
            else
            {
                CheckDie();
            }
            //反伤
            if (sceneProxy.BagData.CheckEntrySetOpen(1,this.info.ornament) && beAttackParam.beHarm > 0 && beAttackParam.attacker != null && beAttackParam.attacker.CharacterId.IsEnemy())
            {
                ((Enemy)beAttackParam.attacker).DirectHarm(beAttackParam.beHarm, this);
            }
            return inHardStraight;
        }

        public override bool CheckInvicible()
        {
            if (base.CheckInvicible())
            {
                return true;
            }
            if (info.HasBuff(EBuff.无敌))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查死亡
        /// </summary>
        public override bool CheckDie(Character attacker = null)
        {
            if (info.attr.HP <= 0)
            {
                if (FTConfig.heroUndead)
                {
                    this.FullHP();
                    return false;
                }
                Die(attacker == null ? 0 : attacker.CharacterId);
                return true;
            }
            return false;
        }

        public override void Die(int attackerId = 0)
        {
            if (!sceneProxy.OpenData.useBaWangZhiLuang)
            {
                //检测霸王之卵
                OrnamentTable badWangLuang = info.ornament.GetOrnamentById(EItemId.霸王之卵);
                if (badWangLuang != null)
                {
                    //启动复活
                    FullAttribute();
                    info.attr.HPAddition += badWangLuang.hp;
                    info.attr.ATKAddition += badWangLuang.attack;
                    LocalizationService.GetUIText(EUIString.血量上限加X攻击力加Y, badWangLuang.hp, badWangLuang.attack);
                    SetSequentState(ERoleState.闲置);
                    sceneProxy.OpenData.useBaWangZhiLuang = true;
                    return;
                }
            }
            base.Die(attackerId);
        }

        #region 强化系统
        /// <summary>
        /// 获得改装强化信息
        /// </summary>
        public Equip GetStrengthenRefit()
        {
            if (weaponInfoRefit != null)
            {
                return weaponInfoRefit.equipAttribute;
            }
            return null;
        }

        /// <summary>
        /// 获得基本强化信息
        /// </summary>
        public Equip GetStrengthenBasic()
        {
            if (weaponInfoBasic != null)
            {
                return weaponInfoBasic.equipAttribute;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 修改状态朝向
        /// </summary>
        /// <param name="angle">将法线右为0，转换到0-359</param>
        public override void ChangeStateDirection(float angle, bool executeMotion = true)
        {
            if (info.HasBuff(EBuff.醉酒))
            {
                angle += 180;
            }
            angle = (angle + 360) % 360;
            EDirection direction = EDirection.None;
            if (angle <= 15)
            {
                direction = EDirection.向右;
            }
            else if (angle <= 75)
            {
                direction = EDirection.上右;
            }
            else if (angle <= 105)
            {
                direction = EDirection.向上;
            }
            else if (angle <= 165)
            {
                direction = EDirection.上左;
            }
            else if (angle <= 195)
            {
                direction = EDirection.向左;
            }
            else if (angle <= 255)
            {
                direction = EDirection.下左;
            }
            else if (angle <= 285)
            {
                direction = EDirection.向下;
            }
            else if (angle <= 345)
            {
                direction = EDirection.下右;
            }
            else if (angle <= 360)
            {
                direction = EDirection.向右;
            }
            ChangeStateDirection(direction, executeMotion);
        }

        #region 攻击处理
        private Dictionary<int, int> hitCountDic = new Dictionary<int, int>();
        public override void AttackHarm(List<Character> hitTargetList, AttackParam attackParam)
        {
            if (sceneProxy.BagData.CheckEntrySetOpen(2, info.ornament))
            {
                attackParam.SetDistanceBuff(FTConfig.attackBuffDistance);
            }
            BeAttackParam beAttackParamThunderOrnament = null;
            OrnamentTable otThunderOrnament = this.info.ornament.GetOrnamentById(EItemId.雷祸手环);
            if (otThunderOrnament != null)
            {
                beAttackParamThunderOrnament = CalculateHarm(new AttackParam(otThunderOrnament.attackBuff, 0));
            }
            foreach (Character target in hitTargetList)
            {
                int targetId = target.CharacterId;
                if (hitCountDic.ContainsKey(targetId))
                {
                    hitCountDic[targetId]++;
                }
                else
                {
                    hitCountDic.Add(targetId, 1);
                }
                if (beAttackParamThunderOrnament != null && hitCountDic[targetId] >= otThunderOrnament.param1)
                {
                    hitCountDic[targetId] = 0;
                    var go = SingletonMonoBehaviour<GoCacheService>.Instance.MapThunder2;
                    go.transform.position = target.transform.position;
                    go.SetActive(true);
                    go.transform.GetOrAddComponent<RangeAttack>().Init(beAttackParamThunderOrnament, true);
                }
            }
            base.AttackHarm(hitTargetList, attackParam);
        }

        public override BeAttackParam CalculateHarm(AttackParam attackParam)
        {
            BeAttackParam beAttackParam = base.CalculateHarm(attackParam);
            float[] crit = this.GetCurrentCrit();
            attackParam.critRate += crit[0];
            attackParam.critDamageRateBasic += crit[1];
            float critDamageRate = (1 + attackParam.critDamageRateBasic) * (1 + attackParam.critDamageRateBuff);
            LogDebug("暴击伤害加成" + critDamageRate + "=(1+装备技能基础暴击加成" + attackParam.critDamageRateBasic + ")*(1+强化暴击加成" + attackParam.critDamageRateBuff + ")");
            beAttackParam.SetCrit(attackParam.critRate, critDamageRate);
            return beAttackParam;
        }
        protected override void CalculateDef(BeAttackParam beAttackParam)
        {
            base.CalculateDef(beAttackParam);
            float buffDef = info.GetBuffDef(); // 1. Buff改变
            Equip equip = this.GetStrengthenRefit();
            float strengthenDef = equip == null ? 0 : equip.Def; // 2. 强化
            float defValue = beAttackParam.defIncrease + strengthenDef + buffDef;
            Debug.Log("加减伤加成：" + defValue + "=Buff加减伤" + buffDef + "+强化减伤" + strengthenDef);
            beAttackParam.defIncrease = defValue;
        }
        protected void CalculateBeHarm(BeAttackParam beAttackParam)
        {
            int harm = info.attr.CalculateBeATK(beAttackParam.attackValue, beAttackParam.defIncrease);
            beAttackParam.beHarm = harm;
        }

        #region 被击
        public override void BeATK(BeAttackParam beAttackParam)
        {
            if (CheckInvicible())
            {
                return;
            }
            Log("被" + beAttackParam.GetAttackerGoName() + "攻击", LogType.Log);
            //浮叶反击
            if (hasFuYeShield)
            {
                if (fuYeShiledList.Count > 1)
                {
                    DestroyFuYeShield(fuYeShiledList[0]);
                    fuYeShiledList.RemoveAt(0);
                }
                else
                {
                    DestroyAllFuYeShield();
                }
                ((FuYe)SingletonMonoBehaviour<PlayerService>.Instance.ShiLing).ReleasePassive(ERoleState.反击, beAttackParam.attacker);
                return;
            }

            beAttackParam.beAttackedDirection = GetBeAttackedDirection(beAttackParam.attacker);
            CalculateDef(beAttackParam);
            CalculateBeHarm(beAttackParam);
            ReduceHP(beAttackParam.beHarm, beAttackParam.attacker);
            if (!isSeparation)
            {
                StopCoroutine(hitColorChange());
                StartCoroutine(hitColorChange());
            }
            Enemy enemy = null;
            int attackId = beAttackParam.GetAttackerId();
            if (attackId.IsEnemy())
            {
                enemy = (Enemy)beAttackParam.attacker;
            }
            SingletonMonoBehaviour<PlayerService>.Instance.ToriDefaultATKTarget(enemy);
            CalculateToughness(beAttackParam);
            HandleHardStraight(beAttackParam);
            //A2杀人
            if (attackId == 1007 && UnityEngine.Random.Range(0, 100) < 50)
            {
                enemy.ShowExpress(ECharacterExpress.得意);
            }
        }

        #endregion

        public float GetSecurityAngle()
        {
            //注意：这是个全新的方法，可随时更改搜寻方法
            List<Character> nearlyCharacter = FTGraphic.GetCharactersInCircle(this.transform.position, 5, "Enemy");
            int[] direction = new int[4] { 0, 0, 0, 0 };
            foreach (var character in nearlyCharacter)
            {
                Vector3 direction1 = character.transform.position - this.transform.position;
                float del = Vector3.Dot(this.transform.up, direction1.normalized);
                if (del > 1f)
                {
                    del = 1f;
                }
                else if (del < -1)
                {
                    del = -1;
                }
#if UNITY_EDITOR
                Debug.DrawRay(this.transform.position, direction1.normalized, Color.red, 0.5f);
#endif
                if (del > 0)
                {
                    if (Vector3.Dot(this.transform.right, direction1) >= 0)
                    {
                        direction[0]++;
                    }
                    else
                    {
                        direction[1]++;
                    }
                }
                else
                {
                    if (Vector3.Dot(this.transform.right, direction1) < 0)
                    {
                        direction[2]++;
                    }
                    else
                    {
                        direction[3]++;
                    }
                }
            }
            int dir = 0;
            int min = direction[0];
            for (int i = 0; i < 10; i++)
            {
                dir = UnityEngine.Random.Range(0, 4);
                if (direction[dir] == 0)
                {
                    return UnityEngine.Random.Range(0f + dir * 90, 90f + dir * 90);
                }
                if (direction[dir] <= min)
                {
                    min = direction[dir];
                }
            }
            return UnityEngine.Random.Range(0f + dir * 90, 90f + dir * 90);
        }
        #endregion
    }
}
