/*
 * Holds one GoCache object for each kind of scene object: UI text and numbers, indicators,
 * interaction widgets, hit and attack effects, projectiles, dolls, enemy skills, buffs and
 * prefabs. It hands them out through properties and lookup methods, most of which call the
 * matching cache's GetGo. Most properties map one-to-one onto a private field. Some methods
 * instead pick a cache from an argument: an effect enum, a character id, a small integer or the
 * current ShiLing's playerId. Some of these return null when nothing matches, and some also place,
 * rotate or attach a FollowTarget to the object before returning it. ClearAll calls Clear on every
 * cache group by group, InitPlayerGo fetches a character's objects ahead of use, and
 * GetCacheParent resolves or creates a named folder under FTMain.goParent.
 */
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 游戏物件状态控制:初始化状态、删除状态、删除方式(隐藏/卸载/无)
	/// </summary>
	public class GoCacheService : SingletonMonoBehaviour<GoCacheService>
	{
		/// <summary>
		/// 切换场景，重置缓存的go
		/// </summary>
		public void ClearAll()
		{
            //common 
            headWord.Clear();
            // This is the reset pass between scenes. Each cache field declared in the region below
            // gets its own Clear call here, grouped under the same headings as the fields. A cache
            // added to this class is only reset if a matching Clear line is added here as well.
            number.Clear();
            word.Clear();
            enemyCountDown.Clear();
            //indicator
            aimNormal.Clear();
            aimJuJi.Clear();
            aimDoll.Clear();
            indicatorPlayer.Clear();
            indicatorEnemy.Clear();
            indicatorShooting.Clear();
            indicatorThunder.Clear();
            //interaction
            bubbleDialog.Clear();
            interactiveOk.Clear();
            interactiveName.Clear();
            interactiveTip.Clear();
            interactiveExpress.Clear();
            attributeUp.Clear();
            operationProgress.Clear();
            qte.Clear();
            levelUp.Clear();
            //ke
            ke.Clear();
            keBroken.Clear();
            keBurst.Clear();
            keGather.Clear();
            //hp archive
            hpIncreaseSingle.Clear();
            hpIncreaseContinued.Clear();
            hpIncreaseRange.Clear();
            hpIncreaseBoss.Clear();
            hpGas.Clear();
            //dust
            dustRun.Clear();
            dustJump.Clear();
            dustDrop.Clear();
            dustDown.Clear();
            dustExplode.Clear();
            //smoke
            smokeBomb1.Clear();
            smokeBomb2.Clear();
            //ghosts
            ghostSid.Clear();
            ghostTori.Clear();
            //MapThunder
            thunderShield.Clear();
            energyBroken.Clear();
            energyGather.Clear();
            chainLine.Clear();
            mapThunder.Clear();
            mapThunderBlue.Clear();
            mapThunderYellow.Clear();
            mapThunderBall.Clear();
            lineThunder.Clear();
            //chest
            explodeSingleBomb.Clear();
            explodeMultiBomb.Clear();
            explodeMedicalBottle.Clear();
            explodeChiWen.Clear();
            explodeRuneBlue.Clear();
            explodeRuneGreen.Clear();
            explodeAnt.Clear();
            explodeThunderBall.Clear();
            explodeBaoJun.Clear();
            explodeCrabFeiQuan.Clear();
            explodeKnife1.Clear();
            explodeKnife2.Clear();
            explodeMouseDoor.Clear();
            explodeBucket.Clear();
            poisonGas.Clear();
            bagDisappear.Clear();
            treasureBling.Clear();
            //bullet
            gangsterArrow.Clear();
            swordManArrow.Clear();
            snipeBullet.Clear();
            antelopeDart.Clear();
            dagger.Clear();
            crabPlier.Clear();
            winePot.Clear();
            pipe.Clear();
            bomb.Clear();
            medicalBottle.Clear();
            boomerange.Clear();
            spiderBall.Clear();
            spiderBallDrop.Clear();
            thunderTrackBall.Clear();
            thunderAttackBall.Clear();
            thunderRotateBall.Clear();
            thunderBolt.Clear();
            runeThrow.Clear();
            runeBall.Clear();
            burrowSting.Clear();
            dropItem.Clear();
            miniSlimer.Clear();
            miniPlimer.Clear();
            miniAnt.Clear();
            //beAttack
            beAttackDefault.Clear();
            beAttackByNailGun.Clear();
            beAttackByChain.Clear();
            beAttackBySnitch.Clear();
            beAttackByJuJi.Clear();
            beAttackByJuJiCrit.Clear();
            beAttackByJiFeng.Clear();
            beAttackByFeiNiao.Clear();
            beAttackOfArmadillo.Clear();
            beAttackByClaw.Clear();
            beAttackByLaser.Clear();
            beAttackByShield.Clear();
            beAttackByFuYe.Clear();
            beAttackBySword.Clear();
            beAttackByQiDong.Clear();
            //attack
            attackAnimation.Clear();
            attackHold.Clear();
            attackShieldGround.Clear();
            attackMouseGround.Clear();
            attackShouHuZhiShi.Clear();
            attackThunder.Clear();
            attackQiJian.Clear();
            attackEnhance.Clear();
            attackShieldFlash.Clear();
            attackShield.Clear();
            //shooting
            shootingGun.Clear();
            shootingJuJi.Clear();
            shootingShield.Clear();
            shootingBullet.Clear();
            shootingTag.Clear();
            attackJiFeng.Clear();
            attackFeiNiao.Clear();
            attackFeiNiaoCharge.Clear();
            attackPoZhan.Clear();
            attackLieHuo.Clear();
            //timeStop
            timeStopRemainHongLian.Clear();
            timeStopRemainFuYe.Clear();
            timeStopExtraAttack.Clear();
            //fuye
            fuYeTimeStop.Clear();
            fuYeAttackArrow.Clear();
            fuYeAttackShooting.Clear();
            fuYeAttackExplode.Clear();
            fuYeSupportDrop.Clear();
            fuYeSupportShield.Clear();
            fuYeSupportExplode.Clear();
            //separation
            separationHongLian.Clear();
            separationFuYe.Clear();
            //doll
            doll.Clear();
            dollFall.Clear();
            dollDrop.Clear();
            dollSnowStorm.Clear();
            dollFrozen.Clear();
            dollFrozenRole.Clear();
            dollExplode.Clear();
            dollExplodeRemain.Clear();
            dollRangeA.Clear();
            dollRangeB.Clear();
            //enemy
            triangleAttack.Clear();
            triangleRange.Clear();
            wuXinCounterAttack.Clear();
            huaLiuAttack.Clear();
            huaLiuRange.Clear();
            mantaStone.Clear();
            mantaLaser.Clear();
            mantaVoice.Clear();
            soheiJianQi.Clear();
            soheiAttract.Clear();
            governorZhaoLaiRange.Clear();
            governorKnock.Clear();
            governorSwing.Clear();
            kianRotate.Clear();
            //Buff
            buffAttackEnhance.Clear();
            buffBleeding.Clear();
            buffLaceration.Clear();
            buffPoisoning.Clear();
            //prefab
            bambooLeaves.Clear();
            burnFlame.Clear();
        }

		/// <summary>
		/// 一级GameObject下的父节点
		/// </summary>
		public Transform GetCacheParent(ECacheFolder folder = ECacheFolder.None)
		{
			// The root comes from FTMain.goParent. With ECacheFolder.None it is returned as is, so
			// a call with no argument gets the root itself. For any other folder the root must
			// already be set, because its gameObject is dereferenced for the lookup.
			Transform cacheRoot = FTMain.goParent;
			if (folder == ECacheFolder.None)
				return cacheRoot;
			
			// The folder's enum name doubles as the child's name: for a member X, the lookup
			// searches the root for a node named "X". Renaming an enum member therefore changes
			// which node is looked for, and a node still carrying the old name no longer matches.
			Transform cacheFolder = FTHelper.FindChildNode(cacheRoot.gameObject, folder.ToString());
			// Only a failed lookup leads to creation; a node that is found is returned as it is.
			if (cacheFolder == null)
			{
				// On a miss, a new empty GameObject is created with the same name and parented to
				// the root, so the name lookup above can match it on later calls instead of
				// creating another. SetParent is called with its default, which keeps the world
				// position.
				GameObject go = new GameObject(folder.ToString());
				cacheFolder = go.transform;
				cacheFolder.SetParent(cacheRoot);
			}

			return cacheFolder;
		}

		/// <summary>
		/// Calls GetGo on the caches one character uses and discards the returned references, so
		/// those caches are exercised before the character needs them. 希德 touches the gun shooting
		/// cache. 红莲 touches the JiFeng attack, FeiNiao charge and FeiNiao attack caches in that
		/// order. Any other EPlayerId matches no case and the method does nothing.
		/// </summary>
		public void InitPlayerGo(EPlayerId playerId)
		{
			switch (playerId)
			{
				case EPlayerId.希德:
					shootingGun.GetGo();
					break;
				case EPlayerId.红莲:
					attackJiFeng.GetGo();
					attackFeiNiaoCharge.GetGo();
					attackFeiNiao.GetGo();
					break;
			}
		}
		#region 初始化管理的物体
		/// <summary>
		/// headword头顶文字数值
		/// </summary>
		private GoCacheHeadWord headWord = new GoCacheHeadWord();
        /// <summary>
        /// Every property of this shape calls GetGo on its cache each time it is read, so reading
        /// HeadWord twice makes two GetGo calls. Keep the returned reference in a local when one
        /// object is meant to be set up and then used.
        /// </summary>
        public GameObject HeadWord { get { return headWord.GetGo(); } }
		/// <summary>
		/// UI数字伤害
		/// </summary>
		private GoCacheNumber number = new GoCacheNumber();
		/// <summary>
		/// UINumber and UIWord add a UI prefix that the fields number and word lack, which matters
		/// when searching for where a cache is used.
		/// </summary>
		public GameObject UINumber { get { return number.GetGo(); } }
		/// <summary>
		/// UI文字伤害
		/// </summary>
		private GoCacheWord word = new GoCacheWord();
		public GameObject UIWord { get { return word.GetGo(); } }
		/// <summary>
		/// Aim普通范围的符号标记
		/// </summary>
		private GoCacheAimNormal aimNormal = new GoCacheAimNormal();
		/// <summary>
		/// AimNormal, AimJuJi and AimDoll are three separate caches with no selector between them;
		/// each caller reads the property for its aim kind.
		/// </summary>
		public GameObject AimNormal { get { return aimNormal.GetGo(); } }

		private GoCacheAimJuJi aimJuJi = new GoCacheAimJuJi();
		public GameObject AimJuJi { get { return aimJuJi.GetGo(); } }

		private GoCacheAimDoll aimDoll = new GoCacheAimDoll();
		public GameObject AimDoll { get { return aimDoll.GetGo(); } }

        /// <summary>
        /// enemyCountDown is declared among the aim and indicator caches but is reset in ClearAll's
        /// common group; its position in the class has no effect on either.
        /// </summary>
        private GoCacheEnemyCountDown enemyCountDown = new GoCacheEnemyCountDown();
        public GameObject EnemyCountDown { get { return enemyCountDown.GetGo(); } }
		/// <summary>
		/// 核心技能-雷提示
		/// </summary>
		private GoCacheIndicatorThunder indicatorThunder = new GoCacheIndicatorThunder();
		/// <summary>
		/// ThunderIndicator and ShootingIndicator put the word order the other way round from their
		/// fields, indicatorThunder and indicatorShooting.
		/// </summary>
		public GameObject ThunderIndicator { get { return indicatorThunder.GetGo(); } }
		/// <summary>
		/// 核心技能-枪械
		/// </summary>
		private GoCacheIndicatorShooting indicatorShooting = new GoCacheIndicatorShooting();
		public GameObject ShootingIndicator { get { return indicatorShooting.GetGo(); } }
		/// <summary>
		/// 交互控件-气泡对话
		/// </summary>
		private GoCacheBubbleDialog bubbleDialog = new GoCacheBubbleDialog();
		public GameObject BubbleDialog { get { return bubbleDialog.GetGo(); } }
		/// <summary>
		/// 交互控件-对话框
		/// </summary>
		private GoCacheInteractiveOk interactiveOk = new GoCacheInteractiveOk();
		public GameObject InteractiveOk { get { return interactiveOk.GetGo(); } }

        private GoCacheInteractiveName interactiveName = new GoCacheInteractiveName();
        public GameObject InteractiveName { get { return interactiveName.GetGo(); } }
		/// <summary>
		/// 交互控件-提示框
		/// </summary>
		private GoCacheInteractiveTip interactiveTip = new GoCacheInteractiveTip();
		public GameObject InteractiveTip { get { return interactiveTip.GetGo(); } }
		/// <summary>
		/// 交互控件-属性提升界面
		/// </summary>
		private GoCacheInteractiveAttribute attributeUp = new GoCacheInteractiveAttribute();
		/// <summary>
		/// AttributeUp reads the attributeUp field, whose type is GoCacheInteractiveAttribute
		/// rather than a name that matches the property.
		/// </summary>
		public GameObject AttributeUp { get { return attributeUp.GetGo(); } }
		/// <summary>
		/// 交互控件-图片表情
		/// </summary>
		private GoCacheInteractiveExpress interactiveExpress = new GoCacheInteractiveExpress();
		public GameObject InteractiveExpress { get { return interactiveExpress.GetGo(); } }

        /// <summary>
		/// 交互控件-读条
		/// </summary>
		private GoCacheOperationProgress operationProgress = new GoCacheOperationProgress();
        public GameObject OperationProgress { get { return operationProgress.GetGo(); } }
		/// <summary>
		/// 交互控件-QTE
		/// </summary>
		private GoCacheQTE qte = new GoCacheQTE();
		public GameObject QTE { get { return qte.GetGo(); } }
		/// <summary>
		/// 交互控件-升级界面
		/// </summary>
		private GoCacheLevelUp levelUp = new GoCacheLevelUp();
        public GameObject LevelUp { get { return levelUp.GetGo(); } }

		/// <summary>
		/// The player and enemy skill indicator caches have no properties of their own.
		/// GetSkillRange is the only member here that fetches from them.
		/// </summary>
		private GoCacheIndicatorSkillPlayer indicatorPlayer = new GoCacheIndicatorSkillPlayer();
		private GoCacheIndicatorSkillEnemy indicatorEnemy = new GoCacheIndicatorSkillEnemy();
		/// <summary>
		/// 技能范围标注(指定安全区和破坏区)
		/// </summary>
		public GameObject GetSkillRange(int characterId)
		{
			// The player cache is chosen when FTHelper.IsPlayer accepts the id or when the id
			// equals 3502. Any other id falls to the enemy cache, including values that are not
			// characters at all. IsPlayer runs first, and the literal comparison only runs when it
			// returns false.
			return (FTHelper.IsPlayer(characterId) || characterId == 3502) ? indicatorPlayer.GetGo() : indicatorEnemy.GetGo();
		}
		/// <summary>
		/// 可攀爬物体-立柱
		/// </summary>
		private GoCacheKe ke = new GoCacheKe();
        /// <summary>
        /// Ke, KeBroken, KeBurst and KeGather are four distinct caches. The summaries on KeBroken
        /// and KeBurst read the same, but the field types differ, so each property returns a
        /// different kind of object.
        /// </summary>
        public GameObject Ke { get { return ke.GetGo(); } }
		/// <summary>
		/// 可攀爬物体-障碍物/碎片碰撞
		/// </summary>
		private GoCacheKeBroken keBroken = new GoCacheKeBroken();
        public GameObject KeBroken { get { return keBroken.GetGo(); } }
		/// <summary>
		/// 可攀爬物体-障碍物/碎片碰撞
		/// </summary>
		private GoCacheKeBurst keBurst = new GoCacheKeBurst();
        public GameObject KeBurst { get { return keBurst.GetGo(); } }
		/// <summary>
		/// 可攀爬物体-碎片聚集
		/// </summary>
		private GoCacheKeGather keGather = new GoCacheKeGather();
        public GameObject KeGather { get { return keGather.GetGo(); } }
		/// <summary>
		/// 环境存档-die恢复血
		/// </summary>
		private GoCacheHpIncreaseSingle hpIncreaseSingle = new GoCacheHpIncreaseSingle();
        /// <summary>
        /// The five HP caches differ only in the GoCache type they hold. Each property returns its
        /// own cache's GetGo, and nothing here chooses between them by argument.
        /// </summary>
        public GameObject HPIncreaseSingle { get { return hpIncreaseSingle.GetGo(); } }
		/// <summary>
		/// 环境存档-死亡区域
		/// </summary>
		private GoCacheHpIncreaseContinued hpIncreaseContinued = new GoCacheHpIncreaseContinued();
        public GameObject HPIncreaseContinued { get { return hpIncreaseContinued.GetGo(); } }
		/// <summary>
		/// 环境存档-毒气回复
		/// </summary>
		private GoCacheHpIncreaseRange hpIncreaseRange = new GoCacheHpIncreaseRange();
        public GameObject HPIncreaseRange { get { return hpIncreaseRange.GetGo(); } }

		private GoCacheHpIncreaseBoss hpIncreaseBoss = new GoCacheHpIncreaseBoss();
        public GameObject HPIncreaseBoss { get { return hpIncreaseBoss.GetGo(); } }

		private GoCacheHpGas hpGas = new GoCacheHpGas();
        public GameObject HPGas { get { return hpGas.GetGo(); } }
		/// <summary>
		/// 环境存档-跑的足迹
		/// </summary>
		private GoCacheDustRun dustRun = new GoCacheDustRun();
        /// <summary>
        /// The dust caches are split by movement event (run, jump, drop, down, explode), so the
        /// caller chooses one by property rather than by passing a value.
        /// </summary>
        public GameObject DustRun { get { return dustRun.GetGo(); } }
		/// <summary>
		/// 环境存档-跳的足迹
		/// </summary>
		private GoCacheDustJump dustJump = new GoCacheDustJump();
        public GameObject DustJump { get { return dustJump.GetGo(); } }
		/// <summary>
		/// 环境存档-坠落的足迹
		/// </summary>
		private GoCacheDustDrop dustDrop = new GoCacheDustDrop();
        public GameObject DustDrop { get { return dustDrop.GetGo(); } }
		/// <summary>
		/// 环境存档-落地的足迹
		/// </summary>
		private GoCacheDustDown dustDown = new GoCacheDustDown();
        public GameObject DustDown { get { return dustDown.GetGo(); } }
		/// <summary>
		/// 环境存档-爆炸的足迹
		/// </summary>
		private GoCacheDustExplode dustExplode = new GoCacheDustExplode();
        public GameObject DustExplode { get { return dustExplode.GetGo(); } }
		/// <summary>
		/// 地图放慢道长
		/// </summary>
		private GoCacheGhostSid ghostSid = new GoCacheGhostSid();
        /// <summary>
        /// GhostSid and GhostTori are a pair with no chooser method; a caller reads whichever of
        /// the two it needs.
        /// </summary>
        public GameObject GhostSid { get { return ghostSid.GetGo(); } }
		/// <summary>
		/// 地图放慢巧巧
		/// </summary>
		private GoCacheGhostTori ghostTori = new GoCacheGhostTori();
        public GameObject GhostTori { get { return ghostTori.GetGo(); } }
		/// <summary>
		/// 地图内效果存档-雷电连线
		/// </summary>
		private GoCacheChainLine chainLine = new GoCacheChainLine();
        public GameObject ChainsLine { get { return chainLine.GetGo(); } }
		/// <summary>
		/// 地图内效果存档-雷电范围
		/// </summary>
		private GoCacheMapThunder mapThunder = new GoCacheMapThunder();
        /// <summary>
        /// Property names in this block drift from their fields: ChainsLine reads chainLine,
        /// MapThunder1 reads mapThunder and MapThunder2 reads mapThunderBlue. Search by field when
        /// tracing which cache is in use.
        /// </summary>
        public GameObject MapThunder1 { get { return mapThunder.GetGo(); } }
		/// <summary>
		/// 地图内效果存档-雷阵2
		/// </summary>
		private GoCacheMapThunderBlue mapThunderBlue = new GoCacheMapThunderBlue();
        public GameObject MapThunder2 { get { return mapThunderBlue.GetGo(); } }

		private GoCacheMapThunderYellow mapThunderYellow = new GoCacheMapThunderYellow();
        public GameObject MapThunderYellow { get { return mapThunderYellow.GetGo(); } }

		private GoCacheMapThunderBall mapThunderBall = new GoCacheMapThunderBall();
        public GameObject MapThunderBall { get { return mapThunderBall.GetGo(); } }

		private GoCacheLineThunder lineThunder = new GoCacheLineThunder();
        public GameObject LineThunder { get { return lineThunder.GetGo(); } }
		/// <summary>
		/// 地图内效果存档-雷守盾
		/// </summary>
		private GoCacheThunderShield thunderShield = new GoCacheThunderShield();
        public GameObject ThunderShield { get { return thunderShield.GetGo(); } }
		/// <summary>
		/// 地图内效果存档-暗红的碎片碰撞
		/// </summary>
		private GoCacheEnergyBroken energyBroken = new GoCacheEnergyBroken();
        public GameObject EnergyBroken { get { return energyBroken.GetGo(); } }
		/// <summary>
		/// 地图内效果存档-暗红的碎片聚集
		/// </summary>
		private GoCacheEnergyGather energyGather = new GoCacheEnergyGather();
        public GameObject EnergyGather { get { return energyGather.GetGo(); } }
		/// <summary>
		/// 地图内效果存档-爆炸
		/// </summary>
		private GoCacheExplodeSingleBomb explodeSingleBomb = new GoCacheExplodeSingleBomb();
        /// <summary>
        /// ExplodeBomb returns the single-bomb cache. ExplodeMultiBomb, just below, is a separate
        /// cache.
        /// </summary>
        public GameObject ExplodeBomb { get { return explodeSingleBomb.GetGo(); } }

		private GoCacheExplodeMultiBomb explodeMultiBomb = new GoCacheExplodeMultiBomb();
        public GameObject ExplodeMultiBomb { get { return explodeMultiBomb.GetGo(); } }

		private GoCacheExplodeMedicalBottle explodeMedicalBottle = new GoCacheExplodeMedicalBottle();
        public GameObject ExplodeMedicalBottle { get { return explodeMedicalBottle.GetGo(); } }

		private GoCacheExplodeChiWen explodeChiWen = new GoCacheExplodeChiWen();
        public GameObject ExplodeChiWen { get { return explodeChiWen.GetGo(); } }

		private GoCacheExplodeRuneBlue explodeRuneBlue = new GoCacheExplodeRuneBlue();
        public GameObject ExplodeRuneBlue { get { return explodeRuneBlue.GetGo(); } }

		private GoCacheExplodeRuneGreen explodeRuneGreen = new GoCacheExplodeRuneGreen();
        public GameObject ExplodeRuneGreen { get { return explodeRuneGreen.GetGo(); } }
		
		private GoCacheExplodeAnt explodeAnt = new GoCacheExplodeAnt();
        public GameObject ExplodeAnt { get { return explodeAnt.GetGo(); } }

		private GoCacheExplodeThunderBall explodeThunderBall = new GoCacheExplodeThunderBall();
        public GameObject ExplodeThunderBall { get { return explodeThunderBall.GetGo(); } }
		
		private GoCacheExplodeBaoJun explodeBaoJun = new GoCacheExplodeBaoJun();
        public GameObject ExplodeBaoJun { get { return explodeBaoJun.GetGo(); } }

		private GoCacheExplodeCrabFeiQuan explodeCrabFeiQuan = new GoCacheExplodeCrabFeiQuan();
        public GameObject ExplodeCrabFeiQuan { get { return explodeCrabFeiQuan.GetGo(); } }

		private GoCacheExplodeKnife1 explodeKnife1 = new GoCacheExplodeKnife1();
        public GameObject ExplodeKnife1 { get { return explodeKnife1.GetGo(); } }

		private GoCacheExplodeKnife2 explodeKnife2 = new GoCacheExplodeKnife2();
        public GameObject ExplodeKnife2 { get { return explodeKnife2.GetGo(); } }
		
		private GoCacheExplodeMouseDoor explodeMouseDoor = new GoCacheExplodeMouseDoor();
        public GameObject ExplodeMouseDoor { get { return explodeMouseDoor.GetGo(); } }

		private GoCacheExplodeBucket explodeBucket = new GoCacheExplodeBucket();
        public GameObject ExplodeBucket { get { return explodeBucket.GetGo(); } }
		
		/// <summary>
		/// 毒雾
		/// </summary>
		private GoCachePoisonGas poisonGas = new GoCachePoisonGas();
        public GameObject PoisonGas { get { return poisonGas.GetGo(); } }
		/// <summary>
		/// 克洛诺斯背包
		/// </summary>
		private GoCacheBagDisappear bagDisappear = new GoCacheBagDisappear();
        public GameObject BagDisappear { get { return bagDisappear.GetGo(); } }
		/// <summary>
		/// 宝箱
		/// </summary>
		private GoCacheTreasureBling treasureBling = new GoCacheTreasureBling();
        public GameObject TreasureBling { get { return treasureBling.GetGo(); } }
		/// <summary>
		/// 烟雾弹
		/// </summary>
		private GoCacheSmokeBomb1 smokeBomb1 = new GoCacheSmokeBomb1();
		private GoCacheSmokeBomb2 smokeBomb2 = new GoCacheSmokeBomb2();
        /// <summary>
        /// Selects a smoke cache by integer: 1 gives smokeBomb1 and 2 gives smokeBomb2. Any other
        /// value, such as 0 or 3, returns null without touching either cache, so callers must check
        /// the result.
        /// </summary>
        public GameObject GetSmokeShell(int type)
        {
            if (type == 1) return smokeBomb1.GetGo();
            else if (type == 2) return smokeBomb2.GetGo();
            return null;
        }
		/// <summary>
		/// 狙击子弹2009
		/// </summary>
		private GoCacheSnipeBullet snipeBullet = new GoCacheSnipeBullet();
        /// <summary>
        /// The numbers in these projectile summaries are labels only; no code in this class reads
        /// or compares them.
        /// </summary>
        public GameObject SnipeBullet { get { return snipeBullet.GetGo(); } }
		/// <summary>
		/// 枪匪箭3101
		/// </summary>
		private GoCacheGangsterArrow gangsterArrow = new GoCacheGangsterArrow();
        public GameObject GangsterArrow { get { return gangsterArrow.GetGo(); } }
		/// <summary>
		/// 剑手箭3103
		/// </summary>
		private GoCacheSwordManArrow swordManArrow = new GoCacheSwordManArrow();
        public GameObject SwordManArrow { get { return swordManArrow.GetGo(); } }
		/// <summary>
		/// 羚羊飞镖3203
		/// </summary>
		private GoCacheAntelopeDart antelopeDart = new GoCacheAntelopeDart();
        public GameObject AntelopeDart { get { return antelopeDart.GetGo(); } }
		/// <summary>
		/// 先知匕首3303
		/// </summary>
		private GoCacheDagger dagger = new GoCacheDagger();
        public GameObject Dagger { get { return dagger.GetGo(); } }
		/// <summary>
		/// 螃蟹钳子3306
		/// </summary>
		private GoCacheSnipeCrabPlier crabPlier = new GoCacheSnipeCrabPlier();
        /// <summary>
        /// The field's type is GoCacheSnipeCrabPlier even though the property is CrabPlier; look
        /// for that type name when changing this cache.
        /// </summary>
        public GameObject CrabPlier { get { return crabPlier.GetGo(); } }
		/// <summary>
		/// 壶兵炸弹3502
		/// </summary>
		private GoCacheBomb bomb = new GoCacheBomb();
        public GameObject Bomb { get { return bomb.GetGo(); } }
		/// <summary>
		/// 药奴药瓶3401
		/// </summary>
		private GoCacheMedicalBottle medicalBottle = new GoCacheMedicalBottle();
        public GameObject MedicalBottle { get { return medicalBottle.GetGo(); } }

		/// <summary>
		/// 瓮兵酒壶3501
		/// </summary>
		private GoCacheWinePot winePot = new GoCacheWinePot();
        public GameObject WinePot { get { return winePot.GetGo(); } }

		/// <summary>
		/// 黄泉管子3508
		/// </summary>
		private GoCachePipe pipe = new GoCachePipe();
        public GameObject Pipe { get { return pipe.GetGo(); } }

		private GoCacheBoomerang boomerange = new GoCacheBoomerang();
        /// <summary>
        /// The field is spelled boomerange while its property is Boomerang.
        /// </summary>
        public GameObject Boomerang { get { return boomerange.GetGo(); } }
		/// <summary>
		/// 蜘蛛球
		/// </summary>
		private GoCacheSpiderBall spiderBall = new GoCacheSpiderBall();
        public GameObject SpiderBall { get { return spiderBall.GetGo(); } }
		/// <summary>
		/// 蜘蛛球掉落
		/// </summary>
		private GoCacheSpiderBallDrop spiderBallDrop = new GoCacheSpiderBallDrop();
        public GameObject SpiderBallDrop { get { return spiderBallDrop.GetGo(); } }
		/// <summary>
		/// 雷追踪球1007
		/// </summary>
		private GoCacheThunderTrackBall thunderTrackBall = new GoCacheThunderTrackBall();
        public GameObject ThunderTrackBall { get { return thunderTrackBall.GetGo(); } }
		/// <summary>
		/// 雷攻击球1008
		/// </summary>
		private GoCacheThunderAttackBall thunderAttackBall = new GoCacheThunderAttackBall();
        public GameObject ThunderAttackBall { get { return thunderAttackBall.GetGo(); } }
		/// <summary>
		/// 雷旋转球1008
		/// </summary>
		private GoCacheThunderRotateBall thunderRotateBall = new GoCacheThunderRotateBall();
        public GameObject ThunderRotateBall { get { return thunderRotateBall.GetGo(); } }
		/// <summary>
		/// 雷电闪3402
		/// </summary>
		private GoCacheThunderBolt thunderBolt = new GoCacheThunderBolt();
        public GameObject ThunderBolt { get { return thunderBolt.GetGo(); } }
		/// <summary>
		/// 符文矛3304
		/// </summary>
		private GoCacheRuneThrow runeThrow = new GoCacheRuneThrow();
        public GameObject RuneThrow { get { return runeThrow.GetGo(); } }
		/// <summary>
		/// 符文球3305
		/// </summary>
		private GoCacheRuneBall runeBall = new GoCacheRuneBall();
        public GameObject RuneBall { get { return runeBall.GetGo(); } }
		/// <summary>
		/// 地遁针刺3106
		/// </summary>
		private GoCacheBurrowSting burrowSting = new GoCacheBurrowSting();
        public GameObject BurrowSting { get { return burrowSting.GetGo(); } }
		/// <summary>
		/// 掉落物
		/// </summary>
		private GoCacheDropItem dropItem = new GoCacheDropItem();
        public GameObject DropItem { get { return dropItem.GetGo(); } }
		/// <summary>
		/// 小史莱姆
		/// </summary>
		private GoCacheMiniSlimer miniSlimer = new GoCacheMiniSlimer();
        public GameObject MiniSlimer { get { return miniSlimer.GetGo(); } }
		/// <summary>
		/// 小泡泡怪
		/// </summary>
		private GoCacheMiniPlimer miniPlimer = new GoCacheMiniPlimer();
        public GameObject MiniPlimer { get { return miniPlimer.GetGo(); } }
		/// <summary>
		/// 小蚂蚁
		/// </summary>
		private GoCacheMiniAnt miniAnt = new GoCacheMiniAnt();
        public GameObject MiniAnt { get { return miniAnt.GetGo(); } }
		/// <summary>
		/// 被攻击的--默认刀光
		/// </summary>
		private GoCacheBeAttackDefault beAttackDefault = new GoCacheBeAttackDefault();

		/// <summary>
		/// This field and the other beAttack caches below that have no property are reachable only
		/// through GetBeAttackEffect. beAttackByFuYe is also reached through GetBeAttackByShiLing.
		/// </summary>
		private GoCacheBeAttackByNailGun beAttackByNailGun = new GoCacheBeAttackByNailGun();

		private GoCacheBeAttackByChain beAttackByChain = new GoCacheBeAttackByChain();

		private GoCacheBeAttackBySnitch beAttackBySnitch = new GoCacheBeAttackBySnitch();

		private GoCacheBeAttackByJuJi beAttackByJuJi = new GoCacheBeAttackByJuJi();
        /// <summary>
        /// BeAttackByJuJi is also what GetBeAttackEffect returns for its 狙击 case.
        /// </summary>
        public GameObject BeAttackByJuJi { get { return beAttackByJuJi.GetGo(); } }
		/// <summary>
		/// The crit variant has no case in GetBeAttackEffect's switch; the BeAttackByJuJiCRIT
		/// property is the only member that fetches from it.
		/// </summary>
		private GoCacheBeAttackByJuJiCrit beAttackByJuJiCrit = new GoCacheBeAttackByJuJiCrit();
        public GameObject BeAttackByJuJiCRIT { get { return beAttackByJuJiCrit.GetGo(); } }

		private GoCacheBeAttackByJiFeng beAttackByJiFeng = new GoCacheBeAttackByJiFeng();
        /// <summary>
        /// BeAttackByJiFeng serves three callers here: this property, GetBeAttackEffect's 疾风 case
        /// and GetBeAttackByShiLing's 红莲 case.
        /// </summary>
        public GameObject BeAttackByJiFeng { get { return beAttackByJiFeng.GetGo(); } }

		private GoCacheBeAttackByFeiNiao beAttackByFeiNiao = new GoCacheBeAttackByFeiNiao();

		private GoCacheBeAttackOfArmadillo beAttackOfArmadillo = new GoCacheBeAttackOfArmadillo();

		private GoCacheBeAttackByClaw beAttackByClaw = new GoCacheBeAttackByClaw();

		private GoCacheBeAttackByLaser beAttackByLaser = new GoCacheBeAttackByLaser();

		private GoCacheBeAttackByShield beAttackByShield = new GoCacheBeAttackByShield();

		private GoCacheBeAttackByFuYe beAttackByFuYe = new GoCacheBeAttackByFuYe();

		private GoCacheBeAttackBySword beAttackBySword = new GoCacheBeAttackBySword();

		private GoCacheBeAttackByQiDong beAttackByQiDong = new GoCacheBeAttackByQiDong();

        /// <summary>
        /// Maps an EBeAttackEffect to one cache, fetches an object from it and makes that object
        /// follow a target. Values with no case below go to the default cache. followOffset
        /// defaults to the zero vector, so omitting it places the follower on the target itself.
        /// </summary>
        public GameObject GetBeAttackEffect(EBeAttackEffect effectType, Transform followTarget, Vector3 followOffset = default(Vector3))
        {
            GameObject go;
            switch (effectType)
            {
                case EBeAttackEffect.钉枪:
                    go = beAttackByNailGun.GetGo();
                    break;
                case EBeAttackEffect.飞贼:
                    go = beAttackBySnitch.GetGo();
                    break;
                case EBeAttackEffect.狙击:
                    // The 狙击 and 疾风 cases read the public properties instead of the fields. Those
                    // properties do nothing but call GetGo, so the result matches the other cases.
                    go = BeAttackByJuJi;
                    break;
                case EBeAttackEffect.疾风:
                    go = BeAttackByJiFeng;
                    break;
                case EBeAttackEffect.锁链:
                    go = beAttackByChain.GetGo();
                    break;
                case EBeAttackEffect.飞鸟:
                    go = beAttackByFeiNiao.GetGo();
                    break;
                case EBeAttackEffect.犰狳:
                    go = beAttackOfArmadillo.GetGo();
                    break;
                case EBeAttackEffect.爪击:
                    go = beAttackByClaw.GetGo();
                    break;
                case EBeAttackEffect.激光:
                    go = beAttackByLaser.GetGo();
                    break;
                case EBeAttackEffect.盾牌:
                    go = beAttackByShield.GetGo();
                    break;
                case EBeAttackEffect.浮叶匕首:
                    go = beAttackByFuYe.GetGo();
                    break;
                case EBeAttackEffect.长牙:
                    go = beAttackBySword.GetGo();
                    break;
                case EBeAttackEffect.气动:
                    go = beAttackByQiDong.GetGo();
                    break;
                default:
                    // Every value not listed above lands here on beAttackDefault. An effect kind
                    // that gains its own cache also needs a case here before this method uses it.
                    go = beAttackDefault.GetGo();
                    break;
            }

            // The component is fetched with GetOrAddComponent rather than added outright, and Init
            // then receives this call's target and offset. Both steps run after every branch, the
            // default included.
            FollowTarget follower = go.transform.GetOrAddComponent<FollowTarget>();
            follower.Init(followTarget, followOffset);
            return go;
        }

        /// <summary>
        /// Picks a hit effect from the current ShiLing: 红莲 returns the JiFeng hit object and 浮叶
        /// returns the FuYe hit object. Unlike GetBeAttackEffect, no FollowTarget is attached here,
        /// so the caller does any positioning.
        /// </summary>
        public GameObject GetBeAttackByShiLing()
        {
            // ShiLing is read once into a local, so the null check and the switch see the same
            // instance.
            ShiLing shiLing = PlayerService.Instance.ShiLing;
            if (shiLing != null)
            {
                switch (shiLing.playerId)
                {
                    case EPlayerId.红莲:
                        return BeAttackByJiFeng;
                    case EPlayerId.浮叶:
                        return beAttackByFuYe.GetGo();
                }
            }
            // Reached when ShiLing is null or when its playerId is neither 红莲 nor 浮叶.
            return null;
        }
		/// <summary>
		/// 攻击的/通用/动作
		/// </summary>
		private GoCacheAttackAnimation attackAnimation = new GoCacheAttackAnimation();
        public GameObject AttackAnimation { get { return attackAnimation.GetGo(); } }
		/// <summary>
		/// 攻击-蓄力
		/// </summary>
		private GoCacheAttackHold attackHold = new GoCacheAttackHold();
        public GameObject AttackHold { get { return attackHold.GetGo(); } }
		/// <summary>
		/// 攻击-守护直视
		/// </summary>
		private GoCacheAttackShouHuZhiShi attackShouHuZhiShi = new GoCacheAttackShouHuZhiShi();
        public GameObject AttackShouHuZhiShi { get { return attackShouHuZhiShi.GetGo(); } }
		/// <summary>
		/// 攻击-屏蔽地面
		/// </summary>
		private GoCacheAttackShieldGround attackShieldGround = new GoCacheAttackShieldGround();
        public GameObject AttackShieldGround { get { return attackShieldGround.GetGo(); } }
		/// <summary>
		/// 攻击-手雷地面
		/// </summary>
		private GoCacheAttackMouseGround attackMouseGround = new GoCacheAttackMouseGround();
        public GameObject AttackMouseGround { get { return attackMouseGround.GetGo(); } }
		/// <summary>
		/// 攻击-雷暴
		/// </summary>
		private GoCacheAttackThunder attackThunder = new GoCacheAttackThunder();
        public GameObject AttackThunder { get { return attackThunder.GetGo(); } }
		/// <summary>
		/// 攻击-气剑
		/// </summary>
		private GoCacheAttackQiJian attackQiJian = new GoCacheAttackQiJian();
        public GameObject AttackQiJian { get { return attackQiJian.GetGo(); } }
		/// <summary>
		/// 攻击-强化步枪
		/// </summary>
		private GoCacheAttackEnhance attackEnhance = new GoCacheAttackEnhance();
        public GameObject AttackEnhance { get { return attackEnhance.GetGo(); } }
		/// <summary>
		/// 攻击-屏蔽之光
		/// </summary>
		private GoCacheAttackShieldFlash attackShieldFlash = new GoCacheAttackShieldFlash();
        public GameObject AttackShieldFlash { get { return attackShieldFlash.GetGo(); } }
		/// <summary>
		/// 攻击-圆盾
		/// </summary>
		private GoCacheAttackShield attackShield = new GoCacheAttackShield();
        public GameObject AttackShield { get { return attackShield.GetGo(); } }
		/// <summary>
		/// 枪械射击-结合动作特效
		/// </summary>
		private GoCacheShootingGun shootingGun = new GoCacheShootingGun();
        /// <summary>
        /// shootingGun is also fetched by InitPlayerGo for 希德, as attackJiFeng, attackFeiNiao and
        /// attackFeiNiaoCharge below are for 红莲.
        /// </summary>
        public GameObject ShootingEffectGun { get { return shootingGun.GetGo(); } }
		/// <summary>
		/// 枪械射击-结合动作特效
		/// </summary>
		private GoCacheShootingJuJi shootingJuJi = new GoCacheShootingJuJi();
        public GameObject ShootingEffectJuJi { get { return shootingJuJi.GetGo(); } }
		/// <summary>
		/// 盾牌射击-结合动作特效
		/// </summary>
		private GoCacheShootingShield shootingShield = new GoCacheShootingShield();
        public GameObject ShootingEffectShield { get { return shootingShield.GetGo(); } }
		/// <summary>
		/// 仅子弹
		/// </summary>
		private GoCacheShootingBullet shootingBullet = new GoCacheShootingBullet();
        public GameObject ShootingBullet { get { return shootingBullet.GetGo(); } }
		/// <summary>
		/// 带追踪
		/// </summary>
		private GoCacheShootingTag shootingTag = new GoCacheShootingTag();
        public GameObject ShootingTag { get { return shootingTag.GetGo(); } }
		/// <summary>
		/// 攻击-疾风
		/// </summary>
		private GoCacheAttackJiFeng attackJiFeng = new GoCacheAttackJiFeng();
        public GameObject AttackJiFeng { get { return attackJiFeng.GetGo(); } }
		/// <summary>
		/// 攻击-飞鸟
		/// </summary>
		private GoCacheAttackFeiNiao attackFeiNiao = new GoCacheAttackFeiNiao();
        public GameObject AttackFeiNiao { get { return attackFeiNiao.GetGo(); } }
		/// <summary>
		/// 攻击-飞鸟蓄力
		/// </summary>
		private GoCacheAttackFeiNiaoCharge attackFeiNiaoCharge = new GoCacheAttackFeiNiaoCharge();
        public GameObject AttackFeiNiaoCharge { get { return attackFeiNiaoCharge.GetGo(); } }
		/// <summary>
		/// 攻击-迫斩
		/// </summary>
		private GoCacheAttackPoZhan attackPoZhan = new GoCacheAttackPoZhan();
        public GameObject AttackPoZhan { get { return attackPoZhan.GetGo(); } }
		/// <summary>
		/// 攻击-烈火
		/// </summary>
		private GoCacheAttackLieHuo attackLieHuo = new GoCacheAttackLieHuo();
        public GameObject AttackLieHuo { get { return attackLieHuo.GetGo(); } }
		/// <summary>
		/// 时停--红莲残像
		/// </summary>
		private GoCacheTimeStopRemainHongLian timeStopRemainHongLian = new GoCacheTimeStopRemainHongLian();
        /// <summary>
        /// The two remain caches are read by GetTimeStopRemain, which picks between them from the
        /// ShiLing's playerId.
        /// </summary>
        public GameObject EffectTimeStopRemainHongLian { get { return timeStopRemainHongLian.GetGo(); } }
		/// <summary>
		/// 时停--浮叶残像
		/// </summary>
		private GoCacheTimeStopRemainFuYe timeStopRemainFuYe = new GoCacheTimeStopRemainFuYe();
        public GameObject EffectTimeStopRemainFuYe { get { return timeStopRemainFuYe.GetGo(); } }

        /// <summary>
        /// Fetches a time-stop afterimage at pos with random jitter and rotation. It reads
        /// PlayerService.Instance.ShiLing.playerId without a null check, so ShiLing must be set
        /// before this is called. 红莲 gets the HongLian object with a random offset; every other
        /// playerId gets the FuYe object placed exactly at pos.
        /// </summary>
        public GameObject GetTimeStopRemain(Vector3 pos)
        {
            GameObject go;
            if (PlayerService.Instance.ShiLing.playerId == EPlayerId.红莲)
            {
                go = EffectTimeStopRemainHongLian;
                // UnityEngine.Random.Range with float arguments includes both ends, so y shifts by
                // -0.1 to 0.25 and x by -0.1 to 0.1, while z is kept. For pos (2, 3, 0) with draws
                // offsetY 0.2 and offsetX 0.05, the object lands at (2.05, 3.2, 0).
                float offsetY = Random.Range(-0.1f,0.25f);
                float offsetX = Random.Range(-0.1f,0.1f);
                go.transform.position = new Vector3(pos.x + offsetX, pos.y + offsetY, pos.z);
            }
            else
            {
                go = EffectTimeStopRemainFuYe;
                go.transform.position = pos;
            }
            // With the integer overload the upper bound is excluded, so the angle is a whole
            // number from 0 to 359, widened to float. Only the z axis turns, spinning the object
            // in the x-y plane, and this applies after both branches.
            float rotation = Random.Range(0, 360);
            go.transform.rotation = Quaternion.Euler(0, 0, rotation);
            return go;
        }
		/// <summary>
		/// 时停--额外攻击标志
		/// </summary>
		private GoCacheTimeStopExtraAttack timeStopExtraAttack = new GoCacheTimeStopExtraAttack();
        /// <summary>
        /// EffectTimeStopExtraAttack does not depend on the playerId choice in GetTimeStopRemain;
        /// it always reads the same cache.
        /// </summary>
        public GameObject EffectTimeStopExtraAttack { get { return timeStopExtraAttack.GetGo(); } }
		/// <summary>
		/// 浮叶-时停特效
		/// </summary>
		private GoCacheFuYeTimeStop fuYeTimeStop = new GoCacheFuYeTimeStop();
        /// <summary>
        /// The seven FuYe caches below are fetched only through their own properties; none is
        /// selected by playerId in this class.
        /// </summary>
        public GameObject FuYeTimeStop { get { return fuYeTimeStop.GetGo(); } }
		/// <summary>
		/// 浮叶-匕首(进攻)_标记
		/// </summary>
		private GoCacheFuYeAttackArrow fuYeAttackArrow = new GoCacheFuYeAttackArrow();
        public GameObject FuYeAttackArrow { get { return fuYeAttackArrow.GetGo(); } }
		/// <summary>
		/// 浮叶-匕首(控制)_射击
		/// </summary>
		private GoCacheFuYeAttackShooting fuYeAttackShooting = new GoCacheFuYeAttackShooting();
        public GameObject FuYeAttackShooting { get { return fuYeAttackShooting.GetGo(); } }
		/// <summary>
		/// 浮叶-匕首(控制)_爆炸
		/// </summary>
		private GoCacheFuYeAttackExplode fuYeAttackExplode = new GoCacheFuYeAttackExplode();
        public GameObject FuYeAttackExplode { get { return fuYeAttackExplode.GetGo(); } }
		/// <summary>
		/// 浮叶-匕首(支援)_落地
		/// </summary>
		private GoCacheFuYeSupportDrop fuYeSupportDrop = new GoCacheFuYeSupportDrop();
        public GameObject FuYeSupportDrop { get { return fuYeSupportDrop.GetGo(); } }
		/// <summary>
		/// 浮叶-匕首(支援)
		/// 第一个触发
		/// </summary>
		private GoCacheFuYeSupportShield fuYeSupportShield = new GoCacheFuYeSupportShield();
        public GameObject FuYeSupportShield { get { return fuYeSupportShield.GetGo(); } }
		/// <summary>
		/// 浮叶-匕首(支援)
		/// 第二个触发
		/// </summary>
		private GoCacheFuYeSupportExplode fuYeSupportExplode = new GoCacheFuYeSupportExplode();
        public GameObject FuYeSupportExplode { get { return fuYeSupportExplode.GetGo(); } }
		/// <summary>
		/// 离开的红莲残像
		/// </summary>
		private GoCacheSeparationHongLian separationHongLian = new GoCacheSeparationHongLian();
        /// <summary>
        /// SeparationHongLian and SeparationFuYe form a pair like the time-stop remains, but they
        /// have no chooser method; callers pick one themselves.
        /// </summary>
        public GameObject SeparationHongLian { get { return separationHongLian.GetGo(); } }
		/// <summary>
		/// 离开的浮叶残像
		/// </summary>
		private GoCacheSeparationFuYe separationFuYe = new GoCacheSeparationFuYe();
        public GameObject SeparationFuYe { get { return separationFuYe.GetGo(); } }
		/// <summary>
		/// doll模型
		/// </summary>
		private GoCacheDoll doll = new GoCacheDoll();
        /// <summary>
        /// The doll cache is queried through CheckDollAvailable, GetDoll and GetDollActive rather
        /// than GetGo. HasDollAvailable calls only CheckDollAvailable, not GetDoll.
        /// </summary>
        public bool HasDollAvailable { get { return doll.CheckDollAvailable(); } }
		/// <summary>
		/// doll组件
		/// </summary>
        public Doll Doll { get { return doll.GetDoll(); } }
        /// <summary>
        /// Each read calls GetDollActive again and returns the list it gives back.
        /// </summary>
        public List<Doll> DollActive { get { return doll.GetDollActive(); } }
        /// <summary>
        /// doll-坠落
        /// </summary>
        private GoCacheDollFall dollFall = new GoCacheDollFall();
        public GameObject DollFallToGround { get { return dollFall.GetGo(); } }

        /// <summary>
        /// doll-投掷
        /// </summary>
        private GoCacheDollDrop dollDrop = new GoCacheDollDrop();
        public GameObject DollDrop { get { return dollDrop.GetGo(); } }
        
        /// <summary>
        /// doll-暴风雪
        /// </summary>
        private GoCacheDollSnowStorm dollSnowStorm = new GoCacheDollSnowStorm();
        public GameObject DollSnowStorm { get { return dollSnowStorm.GetGo(); } }
        /// <summary>
        /// doll-降温
        /// </summary>
        private GoCacheDollFrozen dollFrozen = new GoCacheDollFrozen();
        public GameObject DollFrozen { get { return dollFrozen.GetGo(); } }
        /// <summary>
        /// doll-降温角色
        /// </summary>
        private GoCacheDollFrozenRole dollFrozenRole = new GoCacheDollFrozenRole();
        public GameObject DollFrozenRole { get { return dollFrozenRole.GetGo(); } }

         /// <summary>
        /// doll-爆破
        /// </summary>
        private GoCacheDollExplode dollExplode = new GoCacheDollExplode();
        public GameObject DollExplode { get { return dollExplode.GetGo(); } }
        /// <summary>
		/// doll-爆破-残影
		/// </summary>
		private GoCacheDollExplodeRemain dollExplodeRemain = new GoCacheDollExplodeRemain();
        public GameObject DollExplodeRemain { get { return dollExplodeRemain.GetGo(); } }

        /// <summary>
        /// InitDoll and GetDollByIndex pass the index straight to the doll cache with no range
        /// check here; the valid indices are whatever that cache accepts.
        /// </summary>
        public void InitDoll(int index)
        {
            doll.Init(index);
        }

        public Doll GetDollByIndex(int index)
        {
            return doll.GetDollByIndex(index);
        }

        /// <summary>
        /// 范围-大shape
        /// </summary>
        private GoCacheDollRangeA dollRangeA = new GoCacheDollRangeA();
		/// <summary>
		/// 范围-小shape
		/// </summary>
		private GoCacheDollRangeB dollRangeB = new GoCacheDollRangeB();
        public GameObject GetDollRange(int line)
        {
            if (line == 1) return dollRangeA.GetGo();
            if (line == 2) return dollRangeB.GetGo();
            return null;
        }

        /// <summary>
        /// 罗伯特-三角攻击
        /// </summary>
        private GoCacheRobelTrangleAttack triangleAttack = new GoCacheRobelTrangleAttack();
        /// <summary>
        /// The field types here keep the spelling GoCacheRobelTrangle, which differs from the
        /// TriangleAttack and TriangleRange property names.
        /// </summary>
        public GameObject TriangleAttack { get { return triangleAttack.GetGo(); } }
        /// <summary>
        /// 罗伯特-三角范围
        /// </summary>
        private GoCacheRobelTrangleRange triangleRange = new GoCacheRobelTrangleRange();
        public GameObject TriangleRange { get { return triangleRange.GetGo(); } }
        /// <summary>
        /// 罗伯特-武心反击爆炸
        /// </summary>
        private GoCacheRobelWuXinCounterAttack wuXinCounterAttack = new GoCacheRobelWuXinCounterAttack();
        public GameObject WuXinCounterAttack { get { return wuXinCounterAttack.GetGo(); } }
        /// <summary>
        /// 罗伯特-华流攻击
        /// </summary>
        private GoCacheRobelHuaLiuAttack huaLiuAttack = new GoCacheRobelHuaLiuAttack();
        public GameObject HuaLiuAttack { get { return huaLiuAttack.GetGo(); } }
        /// <summary>
        /// 罗伯特-华流范围
        /// </summary>
        private GoCacheRobelHuaLiuRange huaLiuRange = new GoCacheRobelHuaLiuRange();
        public GameObject HuaLiuRange { get { return huaLiuRange.GetGo(); } }
        /// <summary>
        /// 曼塔斯-重力石-爆炸
        /// </summary>
        private GoCacheMantaStone mantaStone = new GoCacheMantaStone();
        /// <summary>
        /// MantaStone, MantaVoice and MantaLaser are three independent caches; each property
        /// fetches only from its own field.
        /// </summary>
        public GameObject MantaStone { get { return mantaStone.GetGo(); } }
        /// <summary>
        /// 曼塔斯-声波音符
        /// </summary>
        private GoCacheMantaVoice mantaVoice = new GoCacheMantaVoice();
        public GameObject MantaVoice { get { return mantaVoice.GetGo(); } }

        /// <summary>
        /// 曼塔斯-指挥家-激光
        /// </summary>
        private GoCacheMantaLaser mantaLaser = new GoCacheMantaLaser();
        public GameObject MantaLaser { get { return mantaLaser.GetGo(); } }
        /// <summary>
        /// 苏赫依-剑气
        /// </summary>
        private GoCacheSoheiJianQi soheiJianQi = new GoCacheSoheiJianQi();
        /// <summary>
        /// SoheiJianQi and SoheiAttract are separate caches even though both summaries sit under
        /// the same skill.
        /// </summary>
        public GameObject SoheiJianQi { get { return soheiJianQi.GetGo(); } }
        /// <summary>
        /// 苏赫依-剑气-吸引
        /// </summary>
        private GoCacheSoheiAttract soheiAttract = new GoCacheSoheiAttract();
        public GameObject SoheiAttract { get { return soheiAttract.GetGo(); } }

        /// <summary>
        /// 总督-召来
        /// </summary>
        private GoCacheGovernorZhaoLaiRange governorZhaoLaiRange = new GoCacheGovernorZhaoLaiRange();
        public GameObject GovernorZhaoLaiRange { get { return governorZhaoLaiRange.GetGo(); } }
        /// <summary>
        /// 总督-灌脑
        /// </summary>
        private GoCacheGovernorKnock governorKnock = new GoCacheGovernorKnock();
        /// <summary>
        /// GovernorKnock and GovernorSwing share a summary but hold different cache types, so they
        /// return different objects.
        /// </summary>
        public GameObject GovernorKnock { get { return governorKnock.GetGo(); } }
        /// <summary>
        /// 总督-灌脑
        /// </summary>
        private GoCacheGovernorSwing governorSwing = new GoCacheGovernorSwing();
        public GameObject GovernorSwing { get { return governorSwing.GetGo(); } }

        /// <summary>
        /// 卡因-时停
        /// </summary>
        private GoCacheKianRotate kianRotate = new GoCacheKianRotate();
        /// <summary>
        /// KianRotate is the last enemy-skill cache, reset with the rest in ClearAll's enemy group.
        /// </summary>
        public GameObject KianRotate { get { return kianRotate.GetGo(); } }

        //buff
        private GoCacheBuffAttackEnhance buffAttackEnhance = new GoCacheBuffAttackEnhance();
        /// <summary>
        /// buffAttackEnhance is a different cache from attackEnhance above, and ClearAll resets
        /// both.
        /// </summary>
        public GameObject BuffAttackEnhance { get { return buffAttackEnhance.GetGo(); } }
        /// <summary>
        /// buff-流血
        /// </summary>
        private GoCacheBuffBleeding buffBleeding = new GoCacheBuffBleeding();
        /// <summary>
        /// The bleeding, laceration and poisoning buffs each have their own cache; nothing here
        /// chooses between them by argument.
        /// </summary>
        public GameObject BuffBleeding { get { return buffBleeding.GetGo(); } }
        /// <summary>
        /// buff-撕裂
        /// </summary>
        private GoCacheBuffLaceration buffLaceration = new GoCacheBuffLaceration();
        public GameObject BuffLaceration { get { return buffLaceration.GetGo(); } }
        /// <summary>
        /// buff-中毒
        /// </summary>
        private GoCacheBuffPoisoning buffPoisoning = new GoCacheBuffPoisoning();
        public GameObject BuffPoisoning { get { return buffPoisoning.GetGo(); } }

        /// <summary>
        /// 竹叶
        /// </summary>
        private GoCacheBambooLeaves bambooLeaves = new GoCacheBambooLeaves();
        /// <summary>
        /// The two prefab caches close the region. A new cache added to the class takes the same
        /// field-plus-property form, with its own Clear call added to ClearAll.
        /// </summary>
        public GameObject BambooLeaves { get { return bambooLeaves.GetGo(); } }

        /// <summary>
        /// 燃焦火
        /// </summary>
        private GoCacheBurnFlame burnFlame = new GoCacheBurnFlame();
        /// <summary>
        /// Returns a BurnFlame object through GetGo, the same as the other plain properties.
        /// </summary>
        public GameObject BurnFlame { get { return burnFlame.GetGo(); } }
        #endregion
    }
}
