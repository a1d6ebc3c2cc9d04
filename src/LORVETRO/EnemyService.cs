/*
 * Tracks the current map's enemies and spawns them from the map's MapEnemyConfig. InitEnemy links
 * the spawn-point list to the save data's per-map dictionary and spawns the default batch, either
 * at once or after a countdown. It then starts coroutines for a second batch, endless cycle
 * batches or tower batches, plus a monitor that keeps attackTargets up to date. AddEnemy and
 * RemoveEnemy keep enemyList and the counters in step; RemoveEnemy also clears references other
 * units hold to a dead enemy and reports kills to the mission tracker. Resetting must run after
 * each scene change and before InitEnemy, because only Resetting fetches the scene proxy that
 * InitEnemy reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 怪物管理和敌方桥梁
	/// </summary>
	public class EnemyService : SingletonMonoBehaviour<EnemyService>
	{
		#region 属性
		private SceneProxy sceneProxy;
		/// <summary>
		/// Recomputed in Resetting as the table's split unit times the current hero's level, e.g.
		/// unit 5 at level 10 gives 50.
		/// </summary>
		public static int hpKeSplitUnit; //怪物切割克制值
		/// <summary>
		/// AddEnemy keeps golden snitches and ignoreCounting enemies out of this list, so HasEnemy,
		/// EnemyCount and the nearest, random and lowest-HP lookups never see them.
		/// </summary>
		public List<Enemy> enemyList = new List<Enemy>();	//存储怪物的数组
		public List<Enemy> goldenSnitchList = new List<Enemy>(); //金色飞贼
		/// <summary>
		/// Players inside the configured battle range, replaced by IEMonitor about every 0.3 s of
		/// unpaused time; CheckTargetEffective accepts only members of this set.
		/// </summary>
		public HashSet<RoleCharacter> attackTargets = new HashSet<RoleCharacter>();
		/// <summary>
		/// Only delays started by LoadSingleEnemy are recorded here; tower spawns started directly
		/// with LoadEnemyDelay are not, so ClearDelayCoroutine cannot stop those.
		/// </summary>
		private List<Coroutine> delayCoroutineList = new List<Coroutine>();  //出怪协程队列

		public int deadEnemyCount;		//死亡的怪物数量
		public int totalEnemyCount;		//一共创建的怪物数量
		/// <summary>
		/// Number of spawn points InitEnemy expects to produce; CycleBatchEnemy raises it to
		/// int.MaxValue and DeadAll lowers it to totalEnemyCount, which changes what IsEnemyAllDead
		/// reports.
		/// </summary>
		public int autoEnemyCount;		//自动CD统计数量
		/// <summary>
		/// Round-robin cursor into enemyList for GetNextToriATK; BeLocked moves it onto the locked
		/// enemy.
		/// </summary>
		public int toriAtkTargetIndex;
		public GovernorNormal governorNormal;
		public MantaHuman mantaHuman;

		/// <summary>
		/// Length of the visible countdown at the spawn point; LoadEnemyDelay waits silently
		/// through any part of a delay that is longer than this.
		/// </summary>
		private float waitTimeCountdown = 3f; //出怪倒计时秒数
		/// <summary>
		/// Base delay given to second-batch and cycle-batch spawns, added to each point's own
		/// delayTime.
		/// </summary>
		private float waitTimeRoundSecond = 3f; //出怪节点间隔时间的折算

		private MapEnemyConfig mapEnemyConfig;
		/// <summary>
		/// This is the very list stored in the save data's enemyDic for the map, so removing a
		/// point here also removes it from saved progress.
		/// </summary>
		private List<MapEnemyPoint> allEnemyPoints;
		/// <summary>
		/// Points without defaultBatch, held back until the first batch is cleared.
		/// </summary>
		private List<MapEnemyPoint> secondEnemyPoints;

		/// <summary>
		/// True when the map already had saved points, so only points still in the saved list are
		/// spawned and nothing is appended to it.
		/// </summary>
		private bool hasCreatedFlag;
		private bool monitorFlag;
		private bool secondBatchFlag;
		private bool cycleBatchFlag;
		private bool towerBatchFlag;
		#endregion

		#region 管理
		/// <summary>
		/// 场景跳转时重置数据
		/// </summary>
		public void Resetting()
		{
			// sceneProxy is assigned only here, so InitEnemy and CreateEnemy depend on Resetting
			// having run first.
			if (sceneProxy == null)
			{
				sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
			}
			totalEnemyCount = 0;
			autoEnemyCount = 0;
			deadEnemyCount = 0;
			toriAtkTargetIndex = 0;

			// The reference is dropped, not cleared, because the list belongs to the save data and
			// clearing it would erase that map's saved progress.
			allEnemyPoints = null;
			secondEnemyPoints = null;

			enemyList.Clear();
			goldenSnitchList.Clear();
			attackTargets.Clear();
			// Stops pending delayed spawns so they cannot fire in the next scene.
			ClearDelayCoroutine();

			hasCreatedFlag = false;
			monitorFlag = false;
			secondBatchFlag = false;
			cycleBatchFlag = false;
			towerBatchFlag = false;

			governorNormal = null;
			mantaHuman = null;

			PlayerInfo mainPlayerInfo = sceneProxy.GetPlayerInfo(sceneProxy.saveData.currentHeroId);
			hpKeSplitUnit = SingletonMonoBehaviour<TableService>.Instance.GetHPKeSplitUnit() * mainPlayerInfo.attr.Level;
		}

		/// <summary>
		/// 杀死所有敌人
		/// </summary>
		public void DeadAll()
		{
			// Turning off the monitor and second-batch loops first means the second batch is not
			// spawned when enemyList empties during the kills below.
			monitorFlag = false;
			secondBatchFlag = false;
			// With autoEnemyCount equal to the total, IsEnemyAllDead depends only on deaths
			// reaching the registered total.
			autoEnemyCount = totalEnemyCount;
			ClearDelayCoroutine();
			// Iterates over a copy so the loop still works if enemyList changes while Die runs.
			foreach (Enemy enemy in enemyList.ToArray())
			{
				if (enemy && enemy.gameObject.activeSelf)
				{
					enemy.Die();
				}
			}

			// Clears the saved point list as well, so the killed enemies do not return when the
			// map is entered again.
			allEnemyPoints.Clear();
		}

		private void ClearDelayCoroutine()
		{
			foreach (Coroutine delay in delayCoroutineList)
			{
				StopCoroutine(delay);
			}
			delayCoroutineList.Clear();
		}
		#endregion

		#region 工具
		/// <summary>
		/// 从当前场景动态获取距离最近的一个怪物
		/// </summary>
		/// <returns></returns>
		public Enemy GetNearestEnemy(Transform transformIgnore)
		{
			// Linear scan for the enemy closest to transformIgnore. It skips that transform itself
			// and any manta human that is not on the ground, and returns null when none qualifies.
			float minDistance = float.MaxValue;
			int minIndex = -1;
			for (int i = 0; i < enemyList.Count; i++)
			{
				if (enemyList[i].enemyId == EEnemyId.蝠鲼人形 && !((MantaHuman)enemyList[i]).isOnGround)
				{
					continue;
				}
				if (transformIgnore != enemyList[i].transform)
				{
					float dis = Vector3.Distance(transformIgnore.position, enemyList[i].transform.position);
					if (dis < minDistance)
					{
						minDistance = dis;
						minIndex = i;
					}
				}
			}
			if (minIndex != -1)
			{
				return enemyList[minIndex];
			}
			return null;
		}

		/// <summary>
		/// Unlike the Transform overload, this one excludes no enemy and does not filter airborne
		/// manta humans.
		/// </summary>
		public Enemy GetNearestEnemy(Vector3 pos)
		{
			float minDistance = float.MaxValue;
			int minIndex = -1;
			for (int i = 0; i < enemyList.Count; i++)
			{
				float dis = Vector3.Distance(pos, enemyList[i].transform.position);
				if (dis < minDistance)
				{
					minDistance = dis;
					minIndex = i;
				}
			}
			if (minIndex != -1)
			{
				return enemyList[minIndex];
			}
			return null;
		}

		/// <summary>
		/// 获取按距离排序的敌人列表
		/// </summary>
		/// <param name="centerPos"></param>
		/// <returns></returns>
		public List<DistanceEnemy> GetSortedDistanceEnemyList(Vector3 centerPos)
		{
			// Each distance is computed once and the list is sorted ascending, e.g. enemies at 5,
			// 2 and 8 come back as 2, 5, 8; an empty enemyList gives an empty list.
			List<DistanceEnemy> list = new List<DistanceEnemy>();
			foreach (Enemy enemy in enemyList)
			{
				float dis = Vector3.Distance(centerPos, enemy.transform.position);
				DistanceEnemy distanceEnemy = new DistanceEnemy(dis, enemy);
				list.Add(distanceEnemy);
			}
			list.Sort((a, b) =>
			{
				return a.distance.CompareTo(b.distance);
			});
			return list;
		}

		/// <summary>
		/// 随机挑选是一个怪物
		/// </summary>
		/// <param name="ignoreEnmey"></param>
		/// <returns></returns>
		public Enemy GetRandomEnemy(Transform ignoreEnmey)
		{
			// Random.Range with int bounds excludes the upper bound, so the index stays within 0
			// to Count − 1.
			List<Enemy> enemyPool = new List<Enemy>();
			for (int i = 0; i < enemyList.Count; i++)
			{
				if (ignoreEnmey != enemyList[i].transform)
				{
					enemyPool.Add(enemyList[i]);
				}
			}
			if (enemyPool.Count > 0)
			{
				return enemyPool[UnityEngine.Random.Range(0, enemyPool.Count)];
			}
			return null;
		}

		/// <summary>
		/// 获取HP最少的敌人
		/// </summary>
		/// <returns></returns>
		public Enemy GetLowestHPEnemy()
		{
			// The strict less-than comparison means the first enemy found with the lowest HP wins
			// ties; the result is null when enemyList is empty.
			int minHP = int.MaxValue;
			Enemy target = null;
			foreach (Enemy enemy in enemyList)
			{
				if (enemy.info.attr.HP < minHP)
				{
					minHP = enemy.info.attr.HP;
					target = enemy;
				}
			}
			return target;
		}

		/// <summary>
		/// 检查目标对象是否已经销毁，修复状态机判断错误的BUG
		/// </summary>
		/// <param name="enemy"></param>
		/// <returns></returns>
		public bool CheckEnemyEffective(Enemy enemy)
		{
			// An enemy counts as valid only while it is still in enemyList, so a removed enemy
			// yields false even if its object still exists.
			return enemy != null && GetEnemyIndex(enemy) != -1;
		}
		public bool CheckEnemyEffective(Character target)
        {
			// Same check as the Enemy overload, for any Character, by reference comparison against
			// enemyList.
			if (target != null)
			{
				for (int i = 0; i < enemyList.Count; i++)
				{
					if (enemyList[i] == target)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 检查目标是否已经销毁，修复状态机判断错误的BUG
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public bool CheckTargetEffective(Character target)
		{
			// A PropCharacter with character id 3502 is accepted at once. Any other target must be
			// in attackTargets, and a player among them is rejected while IsAttackable is false.
			if (target)//目标有效
			{
				PropCharacter prop = target.GetComponent<PropCharacter>();
				if (prop && prop.CharacterId == 3502) //红狐貉铃铛，简单粗暴处理一下LOL
				{
					return true;
				}
				foreach (RoleCharacter role in attackTargets)
				{
					if (role == target)
					{
						if (FTHelper.IsPlayer(role.CharacterId) && !((Player)role).IsAttackable())
						{
							return false;
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// 监视器
		/// </summary>
		/// <returns></returns>
		private IEnumerator IEMonitor()
		{
			// Time only accumulates on frames where stopTimeFlag is off, so the 0.3 s refresh
			// pauses during time stop. A new set replaces attackTargets each time instead of the
			// old set being edited.
			float monitorTimeCount = 0f;
			while (monitorFlag)
			{
				if (MapMgr.MapIsValid && monitorTimeCount > 0.3f)
				{
					monitorTimeCount = 0f;
					HashSet<RoleCharacter> targetSet = new HashSet<RoleCharacter>();
					// Places the 2D centre at the map depth before distances to the players are
					// measured.
					Vector3 battleCenter = mapEnemyConfig.battleCenter.V2;
					battleCenter.z = FTConfig.mapZ;
					foreach (Player temp in PlayerService.Instance.GetAllPlayer())
					{
						if (Vector3.Distance(battleCenter, temp.transform.position) <= mapEnemyConfig.battleRange)
						{
							targetSet.Add(temp);
						}
					}
					attackTargets = targetSet;
				}
				yield return null;
				if (!FTConfig.stopTimeFlag)
				{
					monitorTimeCount += Time.deltaTime;
				}
			}
		}

		/// <summary>
		/// 判断敌方是否死光
		/// </summary>
		/// <returns></returns>
		public bool IsEnemyAllDead()
		{
			// Deaths must reach both the registered total and the expected spawn count. For
			// example, with 4 points of which 2 have spawned and died, dead 2, total 2 and auto 4
			// still give false.
			return deadEnemyCount >= totalEnemyCount && deadEnemyCount >= autoEnemyCount;
		}
		#endregion

		#region 擎天增删查
		public bool HasEnemy
		{
			get
			{
				return enemyList.Count > 0;
			}
		}
		
		public int EnemyCount
		{
			get
			{
				return enemyList.Count;
			}
		}

		/// <summary>
		/// 添加一个敌人进去
		/// </summary>
		/// <param name="enemy"></param>
		public void AddEnemy(Enemy enemy)
		{
			// Character id 1020 goes only to goldenSnitchList and is not counted; ignoreCounting
			// enemies are not stored anywhere.
			if (enemy.CharacterId == 1020)//金色飞贼
			{
				goldenSnitchList.Add(enemy);
				return;
			}
			if (enemy.ignoreCounting)//不统计数量
			{
				return;
			}
			enemyList.Add(enemy);
			totalEnemyCount++;
		}

		/// <summary>
		/// 移除循环的金色飞贼
		/// </summary>
		/// <param name="enemy"></param>
		public void RemoveGolderSnitch(Enemy enemy)
		{
			if (goldenSnitchList.Contains(enemy))
			{
				goldenSnitchList.Remove(enemy);
			}
		}

		/// <summary>
		/// 移除一个敌人
		/// </summary>
		/// <param name="target"></param>
		public void RemoveEnemy(Enemy target)
		{
			// Removing the enemy's point from the saved list keeps it from spawning again on a
			// later visit.
			MapEnemyPoint movePoint = target.movePoint;
			if (allEnemyPoints.Contains(movePoint))
			{
				allEnemyPoints.Remove(movePoint);
			}
			enemyList.Remove(target);
			deadEnemyCount++;

			// Clears the support link of every enemy that was supporting the dead one.
			foreach (Enemy enemy in enemyList)
			{
				if (enemy.SupportTarget != null && enemy.SupportTarget == target)
				{
					enemy.ChangeSupportTarget(null);
				}
			}

			Player hero = PlayerService.Instance.Hero;
			if (hero.ATKTarget == target)
			{
				hero.ChangeATKTarget(null);
			}
			// When shiLing loses its target and auto-lock is on, a new default target is picked
			// while enemies remain.
			Player shiLing = PlayerService.Instance.ShiLing;
			if (shiLing != null && shiLing.ATKTarget == target)
			{
				shiLing.ChangeATKTarget(null);
				if (HasEnemy && SaveService.SystemSave.autoLockEnemy)
				{
					PlayerService.Instance.ToriDefaultATKTarget(null);
				}
			}

			GameFacade.GetTrackMgr().CheckMission(EMissionCondition.击杀某个怪物, target.CharacterId);
			// When all are dead, the all-killed mission and flow are checked and leaving the map
			// is allowed.
			if (IsEnemyAllDead())
			{
				GameFacade.GetTrackMgr().CheckMission(EMissionCondition.击杀全部怪物);
				GameFacade.GetTrackMgr().CheckFlow();
				GameFacade.GetMapMgr().SetAllowLeaving();
			}
		}
		#endregion

		/// <summary>
		/// 查询出怪ID索引，捕获被删除的怪物
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public int GetEnemyIndex(Enemy target)
		{
			// Linear search that returns −1 when the enemy is not in the list.
			for (int i = 0; i < enemyList.Count; i++)
			{
				if (enemyList[i] == target)
				{
					return i;
				}
			}
			return -1;
		}

		#region 批量出怪AI
		/// <summary>
		/// 出怪
		/// </summary>
		/// <param name="allowFlag"></param>
		public void InitEnemy(MapEnemyConfig mapEnemyConfig, bool allowFlag)
		{
			// Returns without starting the monitor, so attackTargets is not refreshed for this
			// map.
			if (FTConfig.forbiddenAI || mapEnemyConfig == null)
			{
				return;
			}
			this.mapEnemyConfig = mapEnemyConfig;
			Dictionary<EGameMap, List<MapEnemyPoint>> enemyDic = sceneProxy.saveData.enemyDic;
			monitorFlag = true;
			bool defaultFlag = true;
			bool cycleFlag = mapEnemyConfig.isCycle;
			// On a revisit the saved list is reused; cycling maps clear it and start again with
			// every point.
			if (enemyDic.ContainsKey(MapMgr.nowMapId))
			{
				hasCreatedFlag = true;
				allEnemyPoints = enemyDic[MapMgr.nowMapId];
				if (cycleFlag)
				{
					hasCreatedFlag = false;
					allEnemyPoints.Clear();
				}
			}
			else
			{
				allEnemyPoints = new List<MapEnemyPoint>();
				enemyDic[MapMgr.nowMapId] = allEnemyPoints;
			}
			// In test-performance mode every point spawns regardless of saved progress.
			if (FTConfig.runningMode == ERunningMode.测试演出)
			{
				hasCreatedFlag = false;
			}
			if (allowFlag)
			{
				// Tower rooms use LoadTowerEnemy only; no second or cycle batch is started for
				// them.
				if (MapMgr.nowMapId == EGameMap.塔战斗房)
				{
					StartCoroutine(LoadTowerEnemy());
				}
				else
				{
					secondEnemyPoints = new List<MapEnemyPoint>();
					// Once the giant rat boss is dead, nothing spawns, and IEMonitor exits at once
					// because monitorFlag is false.
					if (MapMgr.nowMapId == EGameMap.Boss关卡巨鼠 && sceneProxy.OpenData.mouseBossDead)
					{
						defaultFlag = false;
						cycleFlag = false;
						monitorFlag = false;
					}
					// The beach battle map discards saved progress and respawns every point on
					// each visit.
					if (MapMgr.nowMapId == EGameMap.海滩战斗场景)
					{
						allEnemyPoints.Clear();
						hasCreatedFlag = false;
					}
					if (defaultFlag)
					{
						foreach (MapEnemyPoint enemyPoint in mapEnemyConfig.movePoints)
						{
							if (enemyPoint.enemyId != EEnemyId.无)
							{
								// On a first visit every point is taken; on a revisit only points
								// still in the saved list.
								if (!hasCreatedFlag || allEnemyPoints.Contains(enemyPoint))
								{
									if (enemyPoint.enemyId != EEnemyId.水池混混 || sceneProxy.MapMotionUnderground != EMapMotion.水已消失)
									{
										if (enemyPoint.defaultBatch)
										{
											LoadSingleEnemy(enemyPoint, 0f);
										}
										else
										{
											secondEnemyPoints.Add(enemyPoint);
										}
										if (!hasCreatedFlag)
										{
											allEnemyPoints.Add(enemyPoint);
										}
										// Counts every accepted point except golden snitches,
										// delayed ones included, so IsEnemyAllDead stays false
										// until they have spawned and died.
										if (enemyPoint.enemyId != EEnemyId.金色飞贼)
										{
											autoEnemyCount++; //金色飞贼不统一自动统计
										}
									}
								}
							}
						}
					}
					if (secondEnemyPoints.Count > 0)
					{
						StartCoroutine(SecondBatchEnemy());
					}
					if (cycleFlag)
					{
						StartCoroutine(CycleBatchEnemy());
					}
				}
			}
			// Started even when allowFlag is false, so attack targets are tracked without
			// spawning.
			StartCoroutine(IEMonitor());
		}

		/// <summary>
		/// Polls every 0.5 s with a wait that respects time stop. When no counted enemy remains, it
		/// spawns all second-batch points with the 3 s base delay, once.
		/// </summary>
		private IEnumerator SecondBatchEnemy()
		{
			secondBatchFlag = true;
			while (secondBatchFlag)
			{
				if (MapMgr.MapIsValid && !HasEnemy)
				{
					foreach (MapEnemyPoint temp in secondEnemyPoints)
					{
						LoadSingleEnemy(temp, waitTimeRoundSecond);
					}
					secondBatchFlag = false;
				}
				yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);
			}
		}

		/// <summary>
		/// Spawns a full batch whenever the map is clear and the previous batch's longest delay
		/// plus 2 s has passed. Delayed enemies are not in enemyList yet, so without this wait
		/// HasEnemy would be false and a new batch would start early. For example, delays of 3 and
		/// 4.5 s give waitTime 6.5, so the next check passes at timeCount 7.0.
		/// </summary>
		private IEnumerator CycleBatchEnemy()
		{
			autoEnemyCount = int.MaxValue;
			cycleBatchFlag = true;
			float timeCount = 0f;
			float waitTime = 0f;
			float waitInterval = 0.5f;
			while (cycleBatchFlag)
			{
				if (MapMgr.MapIsValid && !HasEnemy && timeCount > waitTime)
				{
					waitTime = LoadBatchEnemy(waitTimeRoundSecond) + 2f; //整批怪物死亡需要一定时间用于增加玩家操作可行性
					timeCount = 0f;
				}
				yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(waitInterval);
				timeCount += waitInterval;
			}
		}

		/// <summary>
		/// 塔房间出怪
		/// </summary>
		/// <returns></returns>
		private IEnumerator LoadTowerEnemy()
		{
			// When the room is clear, it spawns towerConfig.num enemies at distinct random points,
			// with ids chosen by a random fighting value and random levels. It stops after
			// towerConfig.batch batches; for instance, with batch 3, the fourth clear breaks the
			// loop. The first batch appears at once and later ones go through LoadEnemyDelay.
			bool loadDelay = false;
			towerBatchFlag = true;
			int batchCount = 0;
			TowerConfig towerConfig = FTConfig.towerData.GetConfig(FTConfig.currentTowerLevel);
			while (towerBatchFlag)
			{
				if (MapMgr.MapIsValid && !HasEnemy)
				{
					if (++batchCount > towerConfig.batch)
					{
						break;
					}
					List<MapEnemyPoint> enemyPoints = new List<MapEnemyPoint>();
					enemyPoints.AddRange(mapEnemyConfig.movePoints);
					for (int i = 0; i < towerConfig.num; i++)
					{
						int fighting = 0;
						if (towerConfig.minFighting == towerConfig.maxFighting)
						{
							fighting = towerConfig.minFighting;
						}
						else
						{
							// The int overload of Random.Range excludes its maximum, so the +1
							// makes maxFighting reachable.
							fighting = UnityEngine.Random.Range(towerConfig.minFighting, towerConfig.maxFighting + 1);
						}
						int enemyId = SingletonMonoBehaviour<TableService>.Instance.GetEnemyIdByFighting(fighting);

						int level = 0;
						if (towerConfig.minLv == towerConfig.maxLv)
						{
							level = towerConfig.minLv;
						}
						else
						{
							level = UnityEngine.Random.Range(towerConfig.minLv, towerConfig.maxLv + 1);
						}

						// Removing the chosen point keeps two enemies of a batch off the same
						// point; towerConfig.num must not exceed the number of move points.
						int index = UnityEngine.Random.Range(0, enemyPoints.Count);
						MapEnemyPoint enemyPoint = enemyPoints[index];
						enemyPoints.RemoveAt(index);
						enemyPoint.level = level;
						if (loadDelay)
						{
							StartCoroutine(LoadEnemyDelay(enemyPoint, 0f, enemyId));
						}
						else
						{
							CreateEnemy(enemyId, enemyPoint.level, enemyPoint);
						}
					}

					if (!loadDelay)
					{
						loadDelay = true;
					}
				}

				yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);
			}
		}

		/// <summary>
		/// 批量出怪
		/// </summary>
		/// <returns>所有延时怪物最大的时间</returns>
		public float LoadBatchEnemy(float baseDelayTime)
		{
			// Returns the longest delay among points that have an enemy id, or 0 when there are
			// none.
			float maxDelayTime = 0f;
			foreach (MapEnemyPoint enemyPoint in mapEnemyConfig.movePoints)
			{
				if (enemyPoint.enemyId != EEnemyId.无)
				{
					float delayTime = LoadSingleEnemy(enemyPoint, baseDelayTime);
					if (maxDelayTime < delayTime)
					{
						maxDelayTime = delayTime;
					}
				}
			}
			return maxDelayTime;
		}

		/// <summary>
		/// 单只出怪
		/// </summary>
		/// <param name="enemyPoint"></param>
		/// <returns></returns>
		private float LoadSingleEnemy(MapEnemyPoint enemyPoint, float baseDelayTime)
		{
			// For example, a 3 s base plus a 1.5 s point delay gives 4.5 s. Any positive total
			// becomes a tracked coroutine, and zero or less spawns at once.
			float delayTime = baseDelayTime + enemyPoint.delayTime;
			if (delayTime > 0)
			{
				Coroutine coroutine = StartCoroutine(LoadEnemyDelay(enemyPoint, delayTime));
				delayCoroutineList.Add(coroutine);
			}
			else
			{
				CreateEnemy((int)enemyPoint.enemyId, enemyPoint.level, enemyPoint);
			}
			return delayTime;
		}

		/// <summary>
		/// 延时出怪
		/// </summary>
		/// <returns></returns>
		private IEnumerator LoadEnemyDelay(MapEnemyPoint movePoint, float waitTimeMax, int enemyId = 0)
		{
			Vector3 posBorn = movePoint.position.V2;
			posBorn.z = FTConfig.mapZ;
			float waitTimeCount = 0f;
			// Splits the wait: for a 4.5 s delay it waits 1.5 s silently, then shows the 3 s
			// countdown.
			float waitTimeBefore = waitTimeMax - waitTimeCountdown;
			if (waitTimeBefore > 0)
			{
				while (waitTimeCount <= waitTimeBefore)
				{
					yield return null;
					if (!FTConfig.stopTimeFlag)
					{
						waitTimeCount += Time.deltaTime;
					}
				}
				waitTimeCount = 0f;
				waitTimeMax = waitTimeCountdown;
			}
			// The progress bar alternates between these two colours in the last part of the
			// countdown.
			Color golden = new Color(0.4862745f, 0.19607843f, 0, 1);
			Color red = new Color(0.7411765f, 0.16862746f, 0.09019608f, 1);
			Color[] shrinkArr = new Color[2] { golden, red };
			int shrinkIndex = 0;
			int shrinkCount = 0;
			float lastRate = 0f;
			int lastWaitTime = 0;
			GameObject countDown = SingletonMonoBehaviour<GoCacheService>.Instance.EnemyCountDown;
			countDown.transform.position = posBorn;
			countDown.SetActive(true);
			UISprite timeSprite = countDown.FindChildNodeComponent<UISprite>("time");
			UISprite progressSprite = countDown.FindChildNodeComponent<UISprite>("progress");
			progressSprite.fillAmount = 1f;
			progressSprite.color = golden;
			while (waitTimeCount <= waitTimeMax)
			{
				float rate = waitTimeCount / waitTimeMax;
				// The fill changes only in steps of at least an eighth of the progress, so the bar
				// drops in visible chunks.
				if (rate - lastRate >= 0.125f)
				{
					progressSprite.fillAmount = 1 - rate;
					lastRate = rate;
				}
				// After 62.5% of the countdown, the colour swaps every seventh frame.
				if (rate > 0.625f)
				{
					if (++shrinkCount > 6)
					{
						shrinkCount = 0;
						progressSprite.color = shrinkArr[shrinkIndex];
						shrinkIndex++;
						shrinkIndex = shrinkIndex % 2;
					}
				}
				// Remaining time is rounded up, so 2.1 s left shows sprite 倒计时3; the sprite is
				// changed only when that number changes.
				int waitTime = Mathf.CeilToInt(waitTimeMax - waitTimeCount);
				if (waitTime > 0 && waitTime != lastWaitTime)
				{
					timeSprite.spriteName = "倒计时" + waitTime;
					lastWaitTime = waitTime;
				}
				yield return null;
				if (!FTConfig.stopTimeFlag)
				{
					waitTimeCount += Time.deltaTime;
				}
			}
			if (MapMgr.MapIsValid)
			{
				bool createFlag = true;
				// Checked again here because the boss may have died during the wait.
				if (MapMgr.nowMapId == EGameMap.Boss关卡巨鼠 && sceneProxy.OpenData.mouseBossDead)
				{
					createFlag = false;
				}
				if (createFlag)
				{
					// A non-zero enemyId from the tower overrides the point's own id.
					CreateEnemy(enemyId != 0 ? enemyId : (int)movePoint.enemyId, movePoint.level, movePoint);
				}
				countDown.SetActive(false);
			}
		}

		/// <summary>
		/// 创建敌人
		/// </summary>
		/// <param name="eId"></param>
		/// <param name="level"></param>
		public void CreateEnemy(int eId, int level, MapEnemyPoint movePoint, Vector3? pos = null)
		{
			// For id 1010 the given level is replaced by the current hero's level.
			if (eId == 1010) //X 召唤X级狐貉
			{
				level = sceneProxy.GetPlayerInfo(sceneProxy.saveData.currentHeroId).attr.Level;
			}
			CharacterOperation characterOperation = new CharacterOperation()
			{
				eActorOperation = EActorOperation.创建角色,
				characterId = eId,
				direction = EDirection.下左,
				level = level,
			};
			Enemy enemy = (Enemy)characterOperation.Create();
			// Stored so RemoveEnemy can later drop this point from the saved list.
			enemy.movePoint = movePoint;

			// An explicit position wins over the point; with neither, the position set by Create
			// is kept.
			if (pos != null)
			{
				enemy.transform.position = pos.Value;
			}
            else if (movePoint != null)
            {
				Vector3 posBorn = movePoint.position.V2;
				posBorn.z = FTConfig.mapZ;
				enemy.transform.position = posBorn;
			}
		}

		/// <summary>
		/// The cursor advances before it is read and wraps to 0, so with 3 enemies index 2 leads to
		/// index 0.
		/// </summary>
		public Enemy GetNextToriATK()
		{
			if (enemyList.Count > 0)
			{
				toriAtkTargetIndex++;
				if (toriAtkTargetIndex > enemyList.Count - 1)
				{
					toriAtkTargetIndex = 0;
				}
				return enemyList[toriAtkTargetIndex];
			}
			return null;
		}
		#endregion

		#region 锁定敌人
		/// <summary>
		/// 设置主动锁定的目标，实现小怪点谁杀哪个的效果
		/// </summary>
		/// <param name="target"></param>
		public void BeLocked(Enemy target)
		{
			// Clearing first leaves at most one enemy locked. If target is not in enemyList the
			// index becomes −1, and the next GetNextToriATK call returns index 0.
			ClearLocked();
			if (target != null)
			{
				target.BeLocked(true);
				toriAtkTargetIndex = GetEnemyIndex(target);
			}
		}

		/// <summary>
		/// 清除所有敌人的锁定
		/// </summary>
		public void ClearLocked()
		{
			foreach (Enemy enemy in enemyList)
			{
				enemy.BeLocked(false);
			}
		}
		#endregion

		#region 时间暂停
		/// <summary>
		/// 时间暂停
		/// </summary>
		/// <param name="IsTimeStop"></param>
		public void TimeStop(bool IsTimeStop)
		{
			// Forwarded to counted enemies and golden snitches; enemies kept out of both lists are
			// not reached.
			for (int i = 0; i < enemyList.Count; i++)
			{
				enemyList[i].TimeStop(IsTimeStop);
			}
			for (int j = 0; j < goldenSnitchList.Count; j++)
			{
				goldenSnitchList[j].TimeStop(IsTimeStop);
			}
		}

		private GoldenSnitch[] GetGoldenSnitches()
		{
			// Searches inactive children too, and returns null when no map transform is loaded.
			Transform mapTrans = GameFacade.GetMapMgr().nowMapTrans;
			if (mapTrans != null)
			{
				return mapTrans.GetComponentsInChildren<GoldenSnitch>(true);
			}
			return null;
		}
		#endregion
	}
}
