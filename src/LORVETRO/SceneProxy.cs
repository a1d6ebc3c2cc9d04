/*
 * Holds the current save in saveData and exposes game state through it. Most members read or write
 * a field of saveData, so SetSaveData must run before them. SetSaveData stores a clone of the
 * given save and rebuilds FlowData and MissionData for the current chapter. CopySave writes live
 * task, mission and map state back into saveData and returns a clone. The remaining members track
 * time of day, rooms, unlocks, guides, weapons, style attributes, affinity and dialog records, and
 * several also send notifications or update heroes.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Proxy;
using Stars;
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 游戏主数据代理
	/// 储存游戏相关的所有数据
	/// </summary>
	public class SceneProxy : Proxy
	{
		/// <summary>
		/// Hides Proxy's own NAME and is passed to the base constructor as this proxy's name.
		/// </summary>
		public new const string NAME = "SceneProxy";
		public SaveData saveData;

		public SceneProxy() : base(NAME)
		{
		}

		public MissionData MissionData
		{
			get;
			set;
		}

		public FlowData FlowData
		{
			get;
			set;
		}

		public void SetSaveData(SaveData _saveData)
		{
			// Must be assigned first, because CurrentChapter and OpenData, read below, both go
			// through saveData.
			saveData = FTHelper.DepthClone(_saveData) as SaveData;
			FTConfig.InitGameData();


			//***剧情数据初始化***//
			FlowData = new FlowData();
			// FlowData and MissionData are rebuilt from new instances on each call, so a second
			// load does not keep the first save's entries.
			MissionData = new MissionData();
			//传送函数数组数据
			MissionData a = FTHelper.DepthClone(FTConfig.GetMissionData((int) EChapter.测试)) as MissionData;
			// The EChapter.测试 mission set is merged first, whatever the current chapter is.
			MissionData.Concat(a);
			//Flow数据
			FlowData flowData1 = TrackMgr.ImportFlow("flowGlobal");
			// flowGlobal is merged before the chapter's own flow file, whose name comes from
			// FTConfig.GetFlowFileName(CurrentChapter).
			this.FlowData.Concat(flowData1);
			FlowData flowData2 = TrackMgr.ImportFlow(FTConfig.GetFlowFileName(CurrentChapter));
			this.FlowData.Concat(flowData2);
			//Mission数据
			if (CurrentChapter == EChapter.试玩)
			{
				// For EChapter.试玩, only the 第一章 and 第八章 mission sets are added instead of a
				// chapter range.
				MissionData a1 = FTHelper.DepthClone(FTConfig.GetMissionData((int) EChapter.第一章)) as MissionData;
				MissionData a2 = FTHelper.DepthClone(FTConfig.GetMissionData((int) EChapter.第八章)) as MissionData;
				MissionData.Concat(a1);
				MissionData.Concat(a2);
			}
			else
			{
				// Adds every chapter from 0 up to and including the current one. A current chapter
				// value of 2 merges the sets for 0, 1 and 2.
				for (int i = 0; i <= ((int) CurrentChapter); i++)
				{
					MissionData b = FTHelper.DepthClone(FTConfig.GetMissionData(i)) as MissionData;
					MissionData.Concat(b);
				}
			}

			//***存档附加字段初始化***//
			saveData.InitAdditionalInfo();

			// The second-map and tower data are initialised only when the save's OpenData flags
			// allow them.
			if (OpenData.openSecondMap)
			{
				FTConfig.InitSecondMapData();
			}

			if (OpenData.openTower)
			{
				FTConfig.InitTowerData();
			}
		}

		/// <summary>
		/// Returns null unless saveData exists, the facade and map are ready, and CheckValid
		/// passes. Otherwise it returns FTHelper.DepthClone of saveData after refreshing it from
		/// live state.
		/// </summary>
		public SaveData CopySave()
		{
			if (saveData != null)
			{
				bool needRefresh = true;
				// Both guards only log a warning and skip the refresh, so callers get null when
				// the facade or the map is not ready.
				if (GameFacade.Get() == null)
				{
					needRefresh = false;
					Debug.LogWarning("获取存档数据失败，GameFacade环境尚未完成");
				}
				else if (!MapMgr.MapIsValid)
				{
					needRefresh = false;
					Debug.LogWarning("获取存档数据失败，场景尚未加载完成");
				}

				if (needRefresh)
				{
					var taskIds = new HashSet<int>();
					foreach (Task task in GameFacade.GetTrackMgr().trackFlow.tasks)
					{
						// Task ids at or above TrackFlow.tempTaskIdStart are left out of the saved
						// set.
						if (task.tid < TrackFlow.tempTaskIdStart)
						{
							taskIds.Add(task.tid);
						}
					}

					// The previous taskIdSet is replaced, not merged.
					saveData.taskIdSet = taskIds;
					TrackMission trackMission = GameFacade.GetTrackMgr().trackMission;
					var nowMissionDic = new Dictionary<int, HashSet<int>>();
					// Groups the live missions by groupId, each group holding its mission ids;
					// repeated ids collapse in the HashSet.
					foreach (Mission mission in trackMission.missions)
					{
						if (!nowMissionDic.ContainsKey(mission.groupId))
						{
							nowMissionDic.Add(mission.groupId, new HashSet<int>());
						}

						nowMissionDic[mission.groupId].Add(mission.id);
					}

					MissionInfo.nowMissionDic = nowMissionDic;
					// A missing main or branch mission is stored as id 0.
					MissionInfo.nowMainMissonId =
						trackMission.nowMainMission == null ? 0 : trackMission.nowMainMission.id;
					MissionInfo.nowBranchMissonId =
						trackMission.nowBranchMission == null ? 0 : trackMission.nowBranchMission.id;
					var doneGroup = new HashSet<int>();
					foreach (MissionGroupConfig missionGroupConfig in trackMission.doneGroup)
					{
						doneGroup.Add(missionGroupConfig.id);
					}

					MissionInfo.doneGroup = doneGroup;
					var closeGroup = new HashSet<int>();
					foreach (MissionGroupConfig missionGroupConfig in trackMission.closeGroup)
					{
						closeGroup.Add(missionGroupConfig.id);
					}

					MissionInfo.closeGroup = closeGroup;
					var groupMissionDic = new Dictionary<int, int>();
					// Keeps only each group's mission id, keyed by the same group id.
					foreach (KeyValuePair<int, Mission> keyValuePair in trackMission.groupMissionDic)
					{
						groupMissionDic.Add(keyValuePair.Key, keyValuePair.Value.id);
					}

					MissionInfo.groupMissionIdDic = groupMissionDic;
					var dialogInMainSet = new HashSet<uint>();
					foreach (DialogTable dialogTable in trackMission.dialogInMainSet)
					{
						// Null dialog entries are skipped rather than stored.
						if (dialogTable != null)
						{
							dialogInMainSet.Add(dialogTable.id);
						}
					}

					MissionInfo.dialogInMainSet = dialogInMainSet;
					var dialogInBranchSet = new HashSet<uint>();
					foreach (DialogTable dialogTable in trackMission.dialogInBranchSet)
					{
						if (dialogTable != null)
						{
							dialogInBranchSet.Add(dialogTable.id);
						}
					}

					MissionInfo.dialogInBranchSet = dialogInBranchSet;

					// Map state is captured last, after all mission fields are written.
					saveData.originMapData = GameFacade.GetMapMgr().SaveMapData();

					// The refresh above has already changed saveData even when this check fails
					// and null is returned.
					if (saveData.CheckValid())
					{
						return FTHelper.DepthClone(saveData) as SaveData;
					}
				}
			}

			return null;
		}

		public void ClearBattleCache()
		{
			if (saveData == null)
			{
				return;
			}

			// Builds a new enemy dictionary instead of clearing the old one. The only entry that
			// can survive is EGameMap.关卡2_5, and only when character 106 is open and
			// miSiTeTransform is false.
			var dic = saveData.enemyDic;
			var newDic = new Dictionary<EGameMap, List<MapEnemyPoint>>();
			if (OpenData.CheckCharacterOpen(106))
			{
				if (!OpenData.miSiTeTransform)
				{
					EGameMap eGameMap = EGameMap.关卡2_5;
					if (dic.ContainsKey(eGameMap))
					{
						newDic.Add(eGameMap, dic[eGameMap]);
					}
				}
			}

			saveData.enemyDic = newDic;

			saveData.ClearTemporaryResourceStatus();
		}

		//************玩家相关数据*************//
		#region 玩家相关数据

		public int GetPlayerMaxHp(EPlayerId playerId)
		{
			// Expects playerId to be in infoDic, since GetPlayerInfo returns null for a missing
			// id. PlayerInfo computes the value from the save.
			PlayerInfo playerInfo = GetPlayerInfo(playerId);
			int maxHp = playerInfo.GetMaxHp(saveData);
			return maxHp;
		}

		public float GetPlayerAttackBuff(EPlayerId playerId)
		{
			PlayerInfo playerInfo = GetPlayerInfo(playerId);
			float attackBuff = playerInfo.GetAttackBuff(saveData);
			return attackBuff;
		}

		public float GetPlayerAttributeCrit(EPlayerId playerId, PlayerInfo playerInfo = null)
		{
			// Passing playerInfo skips the dictionary lookup. The value starts from the ornament
			// total that UpdateOrnamentAttribute writes to CritRateAddition.
			if (playerInfo == null)
				playerInfo = GetPlayerInfo(playerId);
			float crit = playerInfo.attr.CritRateAddition;
			// Time-soul characters add value1 of skill strengthen slot 2 when that slot exists;
			// the miss-rate method below does the same with slot 1.
			if (FTHelper.IsTimeSoul((int) playerId))
			{
				SkillStrengthen skillStrengthen = playerInfo.skill.GetStrengthen(2);
				if (skillStrengthen != null)
				{
					crit += skillStrengthen.GetStrengthenValue1();
				}
			}

			return crit;
		}

		public float GetPlayerAttributeMissRate(EPlayerId playerId, PlayerInfo playerInfo = null)
		{
			if (playerInfo == null)
				playerInfo = GetPlayerInfo(playerId);
			float missRate = playerInfo.attr.MissRateBase;
			if (FTHelper.IsTimeSoul((int) playerId))
			{
				SkillStrengthen skillStrengthen = playerInfo.skill.GetStrengthen(1);
				if (skillStrengthen != null)
				{
					missRate += skillStrengthen.GetStrengthenValue1();
				}
			}

			return missRate;
		}

		public bool CheckOrnamentEquiped(uint itemId)
		{
			// Returns true as soon as any player's ornament list contains itemId.
			foreach (PlayerInfo playerInfo in saveData.playerData.infoDic.Values)
			{
				if (playerInfo.ornament.CheckContain(itemId))
				{
					return true;
				}
			}

			return false;
		}

		public void UpdateOrnamentAttribute()
		{
			// Recomputes each player's four ornament additions from scratch and overwrites them,
			// so repeated calls give the same result. For example, ornaments with AGI 3 and 5 give
			// AGIAddition 8.
			foreach (PlayerInfo playerInfo in saveData.playerData.infoDic.Values)
			{
				float agi = 0;
				float critRate = 0;
				float atk = 0;
				float hp = 0;
				foreach (uint id in playerInfo.ornament.idList)
				{
					// Id 0 is an empty slot and is skipped. Ids with no matching ornament equip
					// contribute nothing.
					if (id != 0)
					{
						Equip equip = BagData.GetOrnamentEquip(id);
						if (equip != null)
						{
							if (equip.AGI != 0)
							{
								agi += equip.AGI;
							}

							if (equip.CritRate != 0)
							{
								critRate += equip.CritRate;
							}

							if (equip.AtkBuff != 0)
							{
								atk += equip.AtkBuff;
							}

							if (equip.HPRate != 0)
							{
								hp += equip.HPRate;
							}
						}
					}
				}

				playerInfo.attr.AGIAddition = agi;
				playerInfo.attr.CritRateAddition = critRate;
				playerInfo.attr.ATKRateAddition = atk;
				playerInfo.attr.HPRateAddition = hp;
			}
		}
		#endregion

		//************开关数据************//
		#region 开关数据

		public EChapter CurrentChapter
		{
			get => saveData.currentChapter;
			set => saveData.currentChapter = value;
		}

		/// <summary>
		/// /用于Steam通知事件，参数章节字符串，以","分割，未发生语音通知的章节才能设置
		/// 演出测试特殊处理
		/// </summary>
		public bool CheckChapter(string chapterStr)
		{
			// A single value returns true for 9 or for the current chapter. A comma list returns
			// true if any entry equals the current chapter, and 9 gets no special treatment there.
			// With current chapter 5, "3,5" gives true and "3" gives false. Int32.Parse throws
			// FormatException on any non-numeric entry, including an empty one from a trailing
			// comma.
			if (!chapterStr.Contains(","))
			{
				int chapter = Int32.Parse(chapterStr);
				if (chapter == 9)
				{
					return true;
				}
				else if (chapter == ((int) CurrentChapter))
				{
					return true;
				}
			}
			else
			{
				string[] chapterArr = chapterStr.Split(',');
				foreach (string s in chapterArr)
				{
					int chapter = Int32.Parse(s);
					if (chapter == ((int) CurrentChapter))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// 切换昼夜，返回值指示是否可以切换
		/// </summary>
		public bool CheckTimePeriodChanged()
		{
			// When switching is allowed, any period other than 白天 becomes 白天 and 白天 becomes 夜晚,
			// then life flows scoped to the current time point are abandoned. Otherwise it changes
			// nothing and returns false.
			if (IsTimePeriodChangable())
			{
				if (this.CurrentTimePeriod != ETimePeriod.白天)
					SetTimePeriod(ETimePeriod.白天);
				else
					SetTimePeriod(ETimePeriod.夜晚);
				GameFacade.GetTrackMgr().GiveUpLifeFlow(EPlayerEvtLifeRange.当前时间点);
				return true;
			}

			return false;
		}

		public bool IsTimePeriodChangable()
		{
			// The counter that AddTimePeriod advances must reach the table's range before a switch
			// is allowed.
			return saveData.timePeriodCount >= TableService.Instance.GetTimePeriodRange();
		}

		public string GetTimePeriod()
		{
			// Splits the counter into whole minutes and seconds; 125.7 gives 2 and 5.
			int minute = Mathf.FloorToInt(saveData.timePeriodCount / 60);
			int second = Mathf.FloorToInt(saveData.timePeriodCount) % 60;
			return minute.ToString() + "分" + second.ToString() + "秒";
		}

		public void AddTimePeriod(float time)
		{
			// Time added while StopTimePeriod is in effect is discarded, not deferred.
			if (!saveData.timePeriodStopFlag)
			{
				saveData.timePeriodCount += time;
			}
		}

		public void StopTimePeriod()
		{
			saveData.timePeriodStopFlag = true;
		}

		public void ContinueTimePeriod()
		{
			saveData.timePeriodStopFlag = false;
		}

		public bool SetTimePeriod(ETimePeriod timePeriod)
		{
			// 错误 is rejected before anything changes.
			if (timePeriod == ETimePeriod.错误)
			{
				return false;
			}

			// The counter resets even when the period is unchanged and false is returned.
			saveData.timePeriodCount = 0;
			if (this.CurrentTimePeriod != timePeriod)
			{
				if (timePeriod == ETimePeriod.白天)
				{
					// Only switching into 白天 starts a new day, so a 白天 to 夜晚 to 白天 cycle adds one
					// to CurrentDay.
					this.CurrentDay++;
				}

				this.CurrentTimePeriod = timePeriod;
				TrackMgr trackMgr = GameFacade.GetTrackMgr();
				// Mission triggers are skipped when no TrackMgr exists, but the period and day
				// still change.
				if (trackMgr != null)
				{
					trackMgr.trackMission.CheckAllMissionTrigger(EMissionCondition.时间切换, CurrentTimePeriod);
				}

				return true;
			}

			return false;
		}

		public ETimePeriod CurrentTimePeriod
		{
			get => saveData.currentTimePeriod;
			set => saveData.currentTimePeriod = value;
		}

		public int CurrentDay
		{
			get => saveData.currentDay;
			set => saveData.currentDay = value;
		}

		public List<NpcPosition> GetAllNpcPos(EGameMap mapId)
		{
			var list = new List<NpcPosition>();
			foreach (NpcInfo value in saveData.npcInfoDic.Values)
			{
				// NPCs with no position on this map for the current period return null and are
				// left out.
				NpcPosition npcPosition = value.GetCurrentMapPos(mapId, CurrentTimePeriod);
				if (npcPosition != null)
				{
					list.Add(npcPosition);
				}
			}

			return list;
		}

		public NpcPosition GetCurrentNpcPos(int characterId)
		{
			// Expects characterId to have NpcInfo in the save; the position depends on the current
			// time period.
			return saveData.GetNpcInfo(characterId).GetCurrentNpcPos(CurrentTimePeriod);
		}

		public NpcInfo GetNpcInfo(int characterId)
		{
			return (saveData.GetNpcInfo(characterId));
		}

		public Dictionary<EGameMap, int> RoomArriveTimes
		{
			get => saveData.roomArriveTimes;
			set => saveData.roomArriveTimes = value;
		}

		public bool NeverEnterRoom(EGameMap mapId)
		{
			// A room with no entry and a room with a count of 0 both count as never entered.
			if (!RoomArriveTimes.ContainsKey(mapId))
			{
				return true;
			}
			else
			{
				return (RoomArriveTimes[mapId] == 0);
			}
		}

		public void AddRoomArriveTime(EGameMap mapId)
		{
			// Missing rooms are inserted at 0 before the increment, so the first arrival records
			// 1.
			if (!RoomArriveTimes.ContainsKey(mapId))
			{
				RoomArriveTimes.Add(mapId, 0);
			}

			RoomArriveTimes[mapId]++;
		}

		public int GetRoomArriveTime(EGameMap mapId)
		{
			if (!RoomArriveTimes.ContainsKey(mapId))
			{
				return 0;
			}

			return RoomArriveTimes[mapId];
		}

		public OpenData OpenData
		{
			get => saveData.openData;
			set => saveData.openData = value;
		}

		/// <summary>
		/// 检测并打开角色.
		/// </summary>
		/// <param name="characterId"></param>
		public void CheckAndOpenCharacter(int characterId)
		{
			// The unlock and its follow-ups run only the first time the character is opened.
			if (!OpenData.CheckCharacterOpen(characterId))
			{
				saveData.OpenCharacter(characterId);

				//这里要特殊处理一下角色npc的初始化
				if (FTHelper.IsNpc(characterId))
				{
					// NPC characters also get their starting position set up at unlock.
					saveData.InitNpcPos(characterId);
				}

				//第一次见到good girl提示
				if (FTConfig.runningMode != ERunningMode.测试演出 && characterId == (int) ECharacterType.托莉)
				{
					CheckAndOpenGuide(EGameGuide.托莉风格);
				}
			}

			// This notification is sent on every call for 时零, whether or not the character was
			// just opened.
			if (characterId == (int) ECharacterType.时零)
			{
				Game.Get().SendNotification(EventDefine.CV_SHILING_REFRESHUI);
			}
		}

		/// <summary>
		/// 检测并打开新手教程
		/// </summary>
		/// <param name="gameGuid"></param>
		public void CheckAndOpenGuide(EGameGuide gameGuid)
		{
			// Guides are never shown in 测试演出 mode, and the 移动交互 guide is skipped in mobile mode.
			if (FTConfig.runningMode == ERunningMode.测试演出)
			{
				return;
			}

			if (FTConfig.MobileMode && gameGuid == EGameGuide.移动交互)
			{
				return;
			}

			if (!OpenData.CheckGuideOpened((int) gameGuid))
			{
				// The guide is recorded as opened before it is shown, so it appears at most once.
				// The tip text is sent even when showGuide is off.
				OpenData.AddGuideOpened((int) gameGuid);

				if (FTConfig.setupConfig.showGuide)
				{
					UIService.Instance.OpenUI(UIName.UIGuide, gameGuid);
				}

				Game.Get().SendNotification(EventDefine.CV_TIPTEXT_SHOW,
					LocalizationService.GetUIText(EUIText.解锁新教程));
			}
		}

		/// <summary>
		/// 检测并打开生态图鉴
		/// </summary>
		/// <param name="characterId"></param>
		public void CheckAndOpenIllustration(int characterId)
		{
			// Each illustration is recorded and announced only on its first unlock.
			if (!OpenData.CheckIllustrationOpened(characterId))
			{
				OpenData.AddIllustrationOpened(characterId);

				Game.Get().SendNotification(EventDefine.CV_TIPTEXT_SHOW,
					LocalizationService.GetUIText(EUIText.解锁新图鉴));
			}
		}

		public EMapMotion MapMotionUnderground
		{
			get => saveData.openData.mapMotionUnderground;
			set => saveData.openData.mapMotionUnderground = value;
		}

		public EMapMotion MapMotionPassage
		{
			get => saveData.openData.mapMotionPassage;
			set => saveData.openData.mapMotionPassage = value;
		}

		public bool EnterLivingArea
		{
			get => saveData.openData.enterMainCity;
			set => saveData.openData.enterMainCity = value;
		}

		public bool EnterCopy
		{
			get => saveData.openData.enterCopy;
			set => saveData.openData.enterCopy = value;
		}

		/// <summary>
		/// Vanessa是否和主角开启过交互，用以控制是否从场景一开始就需要Vanessa引路
		/// </summary>
		public bool VanessaIneractive
		{
			get => saveData.openData.vanessaIneractive;
			set => saveData.openData.vanessaIneractive = value;
		}
		#endregion

		#region "背包系统"

		public BagData BagData
		{
			get => saveData.bagData;
			set => saveData.bagData = value;
		}

		#endregion

		//需配合背包来使用
		#region 交易系统

		public DealData DealData
		{
			get => saveData.dealData;
			set => saveData.dealData = value;
		}

		#endregion

		#region "玩家系统"

		public PlayerData PlayerData
		{
			get => saveData.playerData;
			set => saveData.playerData = value;
		}

		public bool CheckKeFull()
		{
			float keMax = TableService.Instance.GetKeMax();
			// Full only when the ke count reaches the table maximum and the stop time has also
			// reached its own maximum.
			return PlayerData.keCount >= keMax && (PlayerData.stopTimeCount >= PlayerData.stopTimeMax);
		}
		#endregion

		#region "武器系统"

		public WeaponData WeaponData
		{
			get => saveData.weaponData;
			set => saveData.weaponData = value;
		}

		public WeaponInfo InitWeaponInfo(int playerId, uint weaponItemId)
		{
			// Capacity comes from config, and the info returned is the one just stored in
			// WeaponData.
			int bulletMax = FTConfig.GetWeaponCapacity(playerId, weaponItemId);
			WeaponData.InitWeapon(playerId, weaponItemId, bulletMax);
			return WeaponData.GetInfo(playerId, weaponItemId);
		}

		public bool CheckAllWeaponFullStrengthen()
		{
			int failCount = 0;
			// Returns true only when all six listed weapons have info for the 主角 id and each is
			// fully strengthened; failCount counts the weapons that pass.
			uint[] weaponIds = new uint[] {8, 11, 14, 15, 13, 12};
			foreach (uint itemId in weaponIds)
			{
				WeaponInfo info = WeaponData.GetInfo((int) EInteractType.主角, itemId);
				if (info != null && info.IsFullStrengthen())
				{
					failCount++;
				}
			}

			return failCount == weaponIds.Length;
		}
		#endregion

		#region "Flow与Mission"

		public MissionInfo MissionInfo
		{
			get => saveData.missionInfo;
			set => saveData.missionInfo = value;
		}

		public void SetFlowFinished(int taskId)
		{
			// Finished tasks are recorded by id, and CheckFlowFinished reads the same collection.
			saveData.finishedTask.Add(taskId);
		}

		public bool CheckFlowFinished(int taskId)
		{
			return saveData.finishedTask.Contains(taskId);
		}
		#endregion

		#region "小游戏处理"

		public Dictionary<EMiniGameType, bool> MiniGameResult
		{
			get => saveData.miniGameResult;
			set => saveData.miniGameResult = value;
		}
		#endregion

		#region 房间装饰系统

		public Dictionary<EDecorateType, uint> DecorateDic
		{
			get
			{
				// The getter has side effects. On a save without decorations it adds the six
				// default items to the bag and assigns default slot ids 500 to 750 in steps of 50,
				// matching those items. If the dictionary exists but the bag lacks item 500, the
				// default items are added again.
				if (saveData.decorateDic == null)
				{
					AddDefaultDecorate();
					saveData.decorateDic = new Dictionary<EDecorateType, uint>
					{
						{EDecorateType.墙面, 500},
						{EDecorateType.地面, 550},
						{EDecorateType.床铺, 600},
						{EDecorateType.桌椅, 650},
						{EDecorateType.挂画1, 700},
						{EDecorateType.挂画2, 750}
					};
				}
				else if (!BagData.items.ContainsKey(500))
				{
					AddDefaultDecorate();
				}

				return saveData.decorateDic;
			}
			set => saveData.decorateDic = value;
		}

		private void AddDefaultDecorate()
		{
			// Adds one of each default decoration item, using the same ids as the default slots in
			// DecorateDic.
			BagData.AddItem(new ItemData(500, 1, EItemType.装饰));
			BagData.AddItem(new ItemData(550, 1, EItemType.装饰));
			BagData.AddItem(new ItemData(600, 1, EItemType.装饰));
			BagData.AddItem(new ItemData(650, 1, EItemType.装饰));
			BagData.AddItem(new ItemData(700, 1, EItemType.装饰));
			BagData.AddItem(new ItemData(750, 1, EItemType.装饰));
		}
		#endregion

		#region Player附加数据

		public PlayerInfo GetPlayerInfo(EPlayerId playerId)
		{
			// Returns null for a player that is not in infoDic.
			if (saveData.playerData.infoDic.ContainsKey(playerId))
			{
				return saveData.playerData.infoDic[playerId];
			}

			return null;
		}

		public OrnamentInfo GetPlayerOrnament(EPlayerId playerId)
		{
			PlayerInfo playerInfo = GetPlayerInfo(playerId);
			if (playerInfo != null)
			{
				// A missing ornament record is created on first access, so callers get null only
				// for an unknown player.
				if (playerInfo.ornament == null)
				{
					playerInfo.ornament = new OrnamentInfo(1);
				}

				return playerInfo.ornament;
			}

			return null;
		}


		#endregion

		#region 属性值相关数据

		public CharacterStyle StyleAttribute
		{
			get => saveData.characterStyle;
			set => saveData.characterStyle = value;
		}

		public int GetStyleAttribute(EAttributeType attributeType)
		{
			// Unlisted attribute types return 0.
			switch (attributeType)
			{
				case EAttributeType.街头习性:
					return StyleAttribute.jieTou;
				case EAttributeType.理性思考:
					return StyleAttribute.liXing;
				case EAttributeType.热血笨蛋:
					return StyleAttribute.reXue;
				case EAttributeType.偷窃:
					return StyleAttribute.touQie;
				case EAttributeType.感知:
					return StyleAttribute.ganXing;
				case EAttributeType.砍价:
					return StyleAttribute.kanJia;
				default:
					return 0;
			}
		}

		public void SetStyleAttribute(EAttributeType attributeType, int attributeValue)
		{
			bool isHeroAttribute = false;
			bool isShiLingAttribute = false;
			int levelBefore = 0;
			int levelAfter = 0;
			// Level is floor(value * 0.1), so adding 5 to 18 moves from level 1 to level 2.
			// Unlisted types change nothing and leave both levels at 0.
			switch (attributeType)
			{
				case EAttributeType.街头习性:
					levelBefore = Mathf.FloorToInt(StyleAttribute.jieTou * 0.1f);
					StyleAttribute.jieTou += attributeValue;
					levelAfter = Mathf.FloorToInt(StyleAttribute.jieTou * 0.1f);
					isHeroAttribute = true;
					break;
				case EAttributeType.理性思考:
					levelBefore = Mathf.FloorToInt(StyleAttribute.liXing * 0.1f);
					StyleAttribute.liXing += attributeValue;
					levelAfter = Mathf.FloorToInt(StyleAttribute.liXing * 0.1f);
					isHeroAttribute = true;
					break;
				case EAttributeType.热血笨蛋:
					levelBefore = Mathf.FloorToInt(StyleAttribute.reXue * 0.1f);
					StyleAttribute.reXue += attributeValue;
					levelAfter = Mathf.FloorToInt(StyleAttribute.reXue * 0.1f);
					isHeroAttribute = true;
					break;
				case EAttributeType.偷窃:
					levelBefore = Mathf.FloorToInt(StyleAttribute.touQie * 0.1f);
					StyleAttribute.touQie += attributeValue;
					levelAfter = Mathf.FloorToInt(StyleAttribute.touQie * 0.1f);
					isShiLingAttribute = true;
					break;
				case EAttributeType.感知:
					levelBefore = Mathf.FloorToInt(StyleAttribute.ganXing * 0.1f);
					StyleAttribute.ganXing += attributeValue;
					levelAfter = Mathf.FloorToInt(StyleAttribute.ganXing * 0.1f);
					isShiLingAttribute = true;
					break;
				case EAttributeType.砍价:
					levelBefore = Mathf.FloorToInt(StyleAttribute.kanJia * 0.1f);
					StyleAttribute.kanJia += attributeValue;
					levelAfter = Mathf.FloorToInt(StyleAttribute.kanJia * 0.1f);
					isShiLingAttribute = true;
					break;
			}

			// The radar refresh is sent on every call, even when no level changed.
			Game.Get().SendNotification("CV_RADAR_REFRESH");

			// Characters are told only when a level boundary is crossed upward. The first three
			// types go to Hero and the other three to ShiLing, and each is skipped if that
			// character is absent.
			if (levelAfter > levelBefore)
			{
				if (isHeroAttribute)
				{
					Hero hero = PlayerService.Instance.Hero;
					if (hero != null)
					{
						hero.UpdateRadarAttribute(attributeType);
					}
				}

				if (isShiLingAttribute)
				{
					ShiLing shiLing = PlayerService.Instance.ShiLing;
					if (shiLing != null)
					{
						shiLing.UpdateRadarAttribute(attributeType);
					}
				}
			}
		}

		#endregion

		#region 碎语和呢喃

		public bool CheckMurmurRecord(string triggerIn)
		{
			return saveData.murmurRecordSet.Contains(triggerIn);
		}

		public void AddMurmurRecord(string triggerIn)
		{
			// The Contains check keeps each trigger recorded once.
			if (!saveData.murmurRecordSet.Contains(triggerIn))
			{
				saveData.murmurRecordSet.Add(triggerIn);
			}
		}

		/// <summary>
		/// Express murmur triggers are tracked in a set separate from the plain murmur records
		/// above.
		/// </summary>
		public bool CheckExpressMurmur(string triggerIn)
		{
			return saveData.murmurExpressRecordSet.Contains(triggerIn);
		}

		public void AddExpressMurmur(string triggerIn)
		{
			if (!saveData.murmurExpressRecordSet.Contains(triggerIn))
			{
				saveData.murmurExpressRecordSet.Add(triggerIn);
			}
		}

		#endregion

		#region 武器数值处理相关方法

		public void UpdateBulletCount(int playerId, uint weaponItemId, int number)
		{
			WeaponInfo weaponInfo = WeaponData.GetInfo(playerId, weaponItemId);
			// Sets the count outright. The weapon must already have info, for example from
			// InitWeaponInfo.
			weaponInfo.bulletCount = number;
		}

		public void ResumeBullet(int playerId, uint weaponItemId, int number)
		{
			WeaponInfo weaponInfo = WeaponData.GetInfo(playerId, weaponItemId);
			// Adds to the count with no upper cap in this method.
			weaponInfo.bulletCount += number;
		}

		public void ConsumeBullet(int playerId, uint weaponItemId, int number)
		{
			WeaponInfo weaponInfo = WeaponData.GetInfo(playerId, weaponItemId);
			weaponInfo.bulletCount -= number;
			// After subtracting, refit weapons trigger a refit refresh notification. Basic weapons
			// on the 主角 id are refilled only when the count lands on exactly 0.
			if (FTHelper.IsRefitWeapon(weaponItemId))
			{
				Game.Get().SendNotification(EventDefine.CV_HERO_REFIT_INIT);
			}
			else if (FTHelper.IsBasicWeapon(weaponItemId))
			{
				if (playerId == (int) EInteractType.主角 && weaponInfo.bulletCount == 0)
				{
					((Sid) PlayerService.Instance.Hero).FullBasicBullet();
				}
			}
		}
		#endregion

		/// <summary>
		/// 任务相关
		/// </summary>
		#region Mission相关

		public bool CheckMissionFinished(int missionId)
		{
			// Reads saveData.missionInfo directly, the same object the MissionInfo property
			// exposes.
			return saveData.missionInfo.finishedMission.Contains(missionId);
		}
		#endregion

		#region 好感度

		public int GetHaoGanDu(int characterId)
		{
			// Returns -1 for a character with no recorded affinity, which is distinct from a
			// recorded 0.
			if (saveData.haoGanDuDic.ContainsKey(characterId))
			{
				return saveData.haoGanDuDic[characterId];
			}

			return -1;
		}

		public void AddHaoGanDu(int characterId, int increase)
		{
			// A missing character starts at 0, so the first call stores increase itself.
			int value = 0;
			if (saveData.haoGanDuDic.ContainsKey(characterId))
			{
				value = saveData.haoGanDuDic[characterId];
				saveData.haoGanDuDic.Remove(characterId);
			}

			value += increase;
			saveData.haoGanDuDic[characterId] = value;
		}

		#endregion

		#region 对话记录

		public void SaveDialog(uint dialogId)
		{
			saveData.dialogAppeared.Add(dialogId);
		}

		public bool CheckDialogAppeared(uint dialogId)
		{
			return saveData.dialogAppeared.Contains(dialogId);
		}

		public void SaveDialogOption(uint optionId, bool repeat)
		{
			// Repeatable and non-repeatable options are kept in separate sets, so
			// CheckOptionChoosed must be called with the same repeat flag used here.
			if (repeat)
			{
				saveData.dialogOptionRepeatedChecked.Add(optionId);
			}
			else
			{
				saveData.dialogOptionNoRepeatChecked.Add(optionId);
			}
		}

		public bool CheckOptionChoosed(uint optionId, bool repeat)
		{
			if (repeat)
			{
				return saveData.dialogOptionRepeatedChecked.Contains(optionId);
			}

			return saveData.dialogOptionNoRepeatChecked.Contains(optionId);
		}

		#endregion
	}
}
