/*
 * Drives one loaded map from creation to destruction. Awake reads mapConfig from FTConfig.mapData
 * using MapMgr.nowMapId and copies the map type and ids into MapMgr's static fields. It then sets
 * FTConfig.mapZ, cameraSize and mapSortOrder and applies per-map setup such as swamp gas, tower
 * level and shaders. Start spawns resource points, door flow nodes, NPCs, wildlife and enemies,
 * queues callbacks into onLoaded, and starts IELoadingFlag. IELoadingFlag waits until
 * MapMgr.MapIsValid is true, refreshes audio, weather and camera, runs onLoaded, then shows UI and
 * re-enables input. Update handles the menu key, time-period counting and autosave while the map
 * is valid, and OnDestroy records progress flags, arrive counts and stay time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class Map : MonoBehaviour
    {
        /// <summary>
        /// Time.time taken in Awake; OnDestroy and the load-time log both subtract it from the
        /// current time.
        /// </summary>
        private float createTime;
        private SceneProxy sceneProxy;
        /// <summary>
        /// Character ids of NPCs that InitNpc actually created; the 城镇广场 onLoaded callback checks
        /// it for id 127.
        /// </summary>
        private HashSet<int> npcSet = new HashSet<int>();

        // 地图配置
        public MapConfig mapConfig;

        /// <summary>
        /// Built through AddOnLoadedAction during Start and invoked once by IELoadingFlag after the
        /// map is valid, so queued movies and UI changes run after loading rather than during
        /// Start.
        /// </summary>
        public Action onLoaded;

        // 是否是恢复地图
        public bool isRestoreMap = false;

        /// <summary>
        /// Fetched in Awake only on 副本 maps; SetBattleDamage does nothing while it is null.
        /// </summary>
        public BattleDamage battleDamage;

        // 动画控件
        private Animator animator;
        /// <summary>
        /// Set in Awake for every map that is not a plot copy; gates AddTimePeriod in Update.
        /// </summary>
        private bool allowTimePeriodCount = false;
        /// <summary>
        /// Only computed when entering or leaving a 主城 map; IELoadingFlag opens UIWeather instead
        /// of updating the BGM when this is true and the current map is 主城.
        /// </summary>
        private bool timePeriodChanged = false;
        /// <summary>
        /// Grows across the whole InitWildlife loop so each spawned animal gets a distinct numeric
        /// suffix on its name, e.g. the third one ends in "3".
        /// </summary>
        private int wildlifeCount = 0;

        private void Awake()
        {
            // 获取地图创建时间
            createTime = Time.time;

            sceneProxy = (Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy);

            animator = GetComponent<Animator>();

            // 获取地图表
            mapConfig = FTConfig.mapData.data[MapMgr.nowMapId];
            // These static fields are read by Update, Start, InitDoor and IELoadingFlag, and
            // currentMapType is compared with MapMgr.lastMapType to detect entering or leaving 主城
            // and 副本.
            MapMgr.currentMapType = mapConfig.mapType;

            MapMgr.globalMapId = mapConfig.globalMap;
            MapMgr.miniMapId = mapConfig.miniMap;

            sceneProxy.OpenData.OpenMapGlobal(mapConfig.globalMap);
            sceneProxy.OpenData.OpenMapLevel(mapConfig.miniMap);

            // 根据地图表设置地图坐标
            SetMapPos(mapConfig);

            // OnDestroy adds to the room arrive count, so a 酒馆 count of exactly 1 means the 酒馆 has
            // been left once; in that case 城镇广场 forces 白天. Otherwise the time-period check only
            // runs on entering or leaving a 主城 map.
            if (mapConfig.mapId == EGameMap.城镇广场 && sceneProxy.GetRoomArriveTime(EGameMap.酒馆) == 1)
            {
                sceneProxy.SetTimePeriod(ETimePeriod.白天);
            }
            else if (MapMgr.currentMapType == EMapType.主城 || MapMgr.lastMapType == EMapType.主城)
            {
                timePeriodChanged = sceneProxy.CheckTimePeriodChanged();
            }

            // On swamp maps, the 关闭沼泽毒气 key hides the "环境特效" child if it exists. Without that key,
            // a SwampGas component is attached, and GetOrAddComponent prevents a second copy.
            if (FTHelper.IsSwamp(mapConfig.mapId))
            {
                if (sceneProxy.OpenData.CheckOpenKey(EOpenKey.关闭沼泽毒气))
                {
                    var nodeSwampGas = FTHelper.FindChildNode(gameObject, "环境特效");
                    if (nodeSwampGas)
                    {
                        nodeSwampGas.gameObject.SetActive(false);
                    }
                }
                else
                {
                    transform.GetOrAddComponent<SwampGas>();
                }
            }

            // Entering 塔休息房 raises the tower level, 塔战斗房 leaves it unchanged, and any other map
            // resets it to 1. Example: from any map, then 战斗房, 休息房, 战斗房, 休息房 gives 1, 2, 2, 3.
            if (MapMgr.nowMapId == EGameMap.塔战斗房 || MapMgr.nowMapId == EGameMap.塔休息房)
            {
                if (MapMgr.nowMapId == EGameMap.塔休息房)
                {
                    FTConfig.currentTowerLevel += 1;
                }
            }
            else
            {
                FTConfig.currentTowerLevel = 1;
            }

            // Skipped while FTConfig.generatingCellBlock is set, leaving the composite colliders'
            // geometry type untouched in that mode.
            if (!FTConfig.generatingCellBlock)
            {
                // 重置地图边框碰撞设置
                var cs = GetComponentsInChildren<CompositeCollider2D>();
                if (cs != null)
                {
                    foreach (var c in cs)
                    {
                        c.geometryType = CompositeCollider2D.GeometryType.Polygons;
                    }
                }
            }

            // 设置通道黑色遮罩
            if (FTHelper.IsPassage(mapConfig.mapId) || mapConfig.mapId == EGameMap.羚羊侧室)
            {
                // Stays null for passages; only 羚羊侧室 passes a list, so its "台灯" objects keep their
                // own material when materials[3] is applied to the rest.
                List<string> ecludes = null;
                if (mapConfig.mapId == EGameMap.羚羊侧室)
                {
                    ecludes = new List<string> { "台灯" };
                }
                FTHelper.SetRenderShader<SpriteRenderer>(transform, GameFacade.Get().materials[3], ecludes);
            }

            // 根据地图高度设置地图物体和角色物体层级
            FTHelper.AddRenderOrder<SpriteRenderer>(transform, FTConfig.mapSortOrder);

            if (!FTHelper.IsPlotCopy(mapConfig.mapId))
            {
                allowTimePeriodCount = true;
            }

            // 获取副本碰撞伤害容器
            if (MapMgr.currentMapType == EMapType.副本)
            {
                // Only 副本 maps look up BattleDamage; on other maps the field keeps whatever it
                // already held.
                battleDamage = GetComponent<BattleDamage>();
            }
        }

        private void Update()
        {
            // Nothing in Update runs until MapIsValid is true, which IELoadingFlag forces after
            // its timeout if nothing else sets it.
            if (MapMgr.MapIsValid)
            {
                if (!FTConfig.stopTimeFlag)
                {
                    // 可操作电脑时，Esc键打开菜单UI
                    if (FTConfig.IsPlayerControllable || UIService.IsDialogOpen)
                    {
                        // The menu opens only when time is not stopped, the player can act or a
                        // dialog is open, the menu is not already open, and a living hero exists.
                        if (InputService.CheckOptionDown() && !Stars.SingletonMonoBehaviour<UIService>.Instance.IsOpened(UIName.UIMenu))
                        {
                            var hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
                            if (hero && !hero.isDead)
                            {
                                Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMenu);
                            }
                        }
                    }
                }

                // In any running mode other than 正常运行, the menu check above still runs but time
                // counting and autosave do not.
                if (FTConfig.runningMode != ERunningMode.正常运行) return;

                // Time-period and save counters only advance while the player is in control and
                // neither the dialog nor the weather UI is open.
                if (FTConfig.IsPlayerControllable && UIService.IsDialogOpen == false && UIService.IsWeatherOpen == false)
                {
                    // 地图停留时长计算
                    if (allowTimePeriodCount)
                    {
                        sceneProxy.AddTimePeriod(Time.deltaTime);
                    }

                    // The counter lives on SaveService and keeps growing on every map, so the save
                    // fires on the first frame on a 主城 map, with an idle hero, after it exceeds
                    // FTConfig.saveTime.
                    SaveService.saveTimeCount += Time.deltaTime;
                    if (MapMgr.currentMapType == EMapType.主城 && SaveService.saveTimeCount > FTConfig.saveTime)
                    {
                        var hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
                        if (hero && hero.sequentState == ERoleState.闲置)
                        {
                            Stars.SingletonMonoBehaviour<SaveService>.Instance.SaveDefault(); // 会自动保存
                        }
                    }
                }
            }
        }

        // 处理地图初始化的事项
        private void Start()
        {
            GameFacade.GetCameraMgr().ResetCameraRange(); // 加载城市时需要加载边界点

            Stars.Game.Get().SendNotification("UI_MINIMAP_UPDATE"); // 是否显示小地图
            // Pins the tween's start and end z to the depth chosen in SetMapPos, so the
            // TweenPosition on 鬣狗船头 moves the map without changing its depth.
            if (mapConfig.mapId == EGameMap.鬣狗船头)
            {
                var posTween = gameObject.GetComponent<TweenPosition>();
                posTween.from.z = FTConfig.mapZ;
                posTween.to.z = FTConfig.mapZ;
            }

            InitResource(); // 初始化地图上的可交互资源点 
            InitDoor(); // 初始化地图上的出入口资源点

            // NPCs are also skipped whenever isLittleTheater is set, not only on restore.
            if (!isRestoreMap && !FTConfig.isLittleTheater) // 恢复地图不用加载NPC
            {
                InitNpc(); // 初始化NPC
            }

            // Wildlife is spawned before the 海岛营地 branch further down resets shrineInteraction, so
            // that reset only affects the fox filter on later loads.
            InitWildlife();
            GameFacade.GetDialogueMgr().UpdateMurmurRandom();

            if (mapConfig.mapType == EMapType.副本) // 切换到新副本
            {
                // MapMgr.isNewMap is set on every 副本 load, including restored ones.
                MapMgr.isNewMap = true;

                var mapMgr = GameFacade.GetMapMgr();
                // 加载Boss房完毕
                if (FTHelper.IsBossRoom(mapConfig.mapId))
                {
                    // Time since 关卡2_5 recorded bossLine3TimeStart, e.g. a start at 100s and an
                    // end at 160s shows 60 in the test float text.
                    mapMgr.bossLine3TimeEnd = Time.time;
                    float totalTime = mapMgr.bossLine3TimeEnd - mapMgr.bossLine3TimeStart;
                    if (FTConfig.EnableTest)
                    {
                        Stars.SingletonMonoBehaviour<UIService>.Instance.ShowFloatText("进入Boss房间用时" + totalTime + "秒");
                    }

                    if (!FTConfig.isLittleTheater)
                    {
                        if (mapConfig.mapId == EGameMap.Boss关卡下水道)
                        {
                            // The movie is queued only on the first entry into Boss关卡下水道 and only
                            // outside the little theater; it runs through onLoaded after loading
                            // finishes.
                            if (sceneProxy.NeverEnterRoom(mapConfig.mapId))
                            {
                                AddOnLoadedAction(() =>
                                {
                                    GameFacade.GetEventMgr().PlayMovie("第一章-演出/第一章-创建剑客");
                                });
                            }
                        }
                    }
                }
                else
                {
                    if (MapMgr.lastMapType == EMapType.主城) // 从主城到副本才使用
                    {
                        // Queued only when arriving from a 主城 map, so moving between 副本 rooms does
                        // not run UIGameMaskChange.
                        AddOnLoadedAction(() => 
                        {
                            var hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
                            if (hero != null)
                            {
                                hero.UIGameMaskChange();
                            }
                        });
                    }

                    if (mapConfig.mapId == EGameMap.关卡2_5)
                    {
                        mapMgr.bossLine3TimeStart = Time.time;
                    }
                }

                // 地图没有怪物
                bool noEnemy = mapConfig.mapId == EGameMap.关卡2_5 && 
                    sceneProxy.OpenData.CheckCharacterOpen(106) && 
                    !GameFacade.GetBagMgr().HasItem(19u, 1);
                if (!noEnemy)
                {
                    noEnemy = mapConfig.mapId == EGameMap.Boss关卡瑟加 && FTConfig.IsDemo; // Demo地图
                }
                if(!noEnemy)
                {
                    noEnemy = mapConfig.mapId == EGameMap.总督府关卡01 && sceneProxy.OpenData.CheckOpenKey(EOpenKey.关闭总统府关卡1敌人);
                }
                if (!noEnemy)
                {
                    noEnemy = mapConfig.mapId == EGameMap.总督府关卡03 && sceneProxy.OpenData.CheckOpenKey(EOpenKey.关闭总统府关卡3敌人);
                }
                if (!noEnemy)
                {
                    noEnemy = mapConfig.mapId == EGameMap.总督府关卡04 && sceneProxy.OpenData.CheckOpenKey(EOpenKey.关闭总统府关卡4敌人);
                }

                if (!noEnemy)
                {
                    // The second argument is the inverse of isRestoreMap, so restored maps pass
                    // false.
                    Stars.SingletonMonoBehaviour<EnemyService>.Instance.InitEnemy(mapConfig.enemy, !isRestoreMap); // 加载敌人
                }
            }
            else // 从副本到新地图，关闭血量条
            {
                if (MapMgr.lastMapType == EMapType.副本)
                {
                    // Arriving from a 副本 map sends false with the 受伤 mask type to switch that mask
                    // off.
                    Stars.Game.Get().SendNotification("CV_UIMASK", new object[] { false, EMaskTyple.受伤, 0f });
                }
                if(mapConfig.mapId == EGameMap.生活区 && FTConfig.IsDemo)
                {
                    GameFacade.GetEventMgr().PlayMovie("试玩/生活区创建NPC");
                }
                // Only on 城镇广场 reached from 酒馆 before VanessaIneractive is set. The callback
                // checks npcSet when loading ends, so the movie plays only if NPC 127 was spawned.
                // Setting the flag keeps it from playing on later visits.
                if (mapConfig.mapId == EGameMap.城镇广场 && MapMgr.lastMapId == EGameMap.酒馆 && !sceneProxy.VanessaIneractive)
                {
                    AddOnLoadedAction(() =>
                    {
                        if (npcSet.Contains(127))
                        {
                            GameFacade.GetEventMgr().PlayMovie("第一章-演出/来自内陆的女猎人-接受任务-第一次离开酒馆");
                            sceneProxy.VanessaIneractive = true;
                        }
                    });
                }
                if(mapConfig.mapId == EGameMap.海岛营地)
                {
                    sceneProxy.OpenData.shrineInteraction = false;
                }
            }

            // Second maps reinitialise their shared data, then record this map as the player's
            // current node.
            if (FTHelper.IsSecondMap(mapConfig.mapId))
            {
                FTConfig.InitSecondMapData();

                // 更新自己进度
                sceneProxy.saveData.SetSecondMapCurrentNodeByMap(mapConfig.mapId);
            }

            // 刷新室内/室外UI
            Stars.Game.Get().SendNotification("CV_SHILING_REFRESHUI");

            if (FTConfig.MobileMode)
            {
                Stars.Game.Get().SendNotification("CV_ETC_REFRESH_TYPE");
            }

            // 地图加载完成设置
            StartCoroutine(IELoadingFlag());
        }

        // 地图加载完毕时执行
        private void AddOnLoadedAction(Action action)
        {
            // Both branches leave onLoaded as a delegate that runs the queued actions in the order
            // they were added.
            if (onLoaded == null)
            {
                onLoaded = action;
            }
            else
            {
                onLoaded += action;
            }
        }

        // 地图创建和跳转都要设置坐标
        private void SetMapPos(MapConfig mapConfig)
        {

            // Depth is 14 for the two shooting and square battle maps, 15 for 副本 and the two 海岛营地
            // maps, and 13 otherwise. The camera size scales with depth against a base of 13: 14
            // gives about 5.12, 15 gives about 5.48, and 13 gives 4.75.
            switch (mapConfig.mapId)
            {
                case EGameMap.射击场地:
                case EGameMap.广场战斗场景:
                    FTConfig.mapZ = 14f;
                    break;
                default:
                    if (mapConfig.mapType == EMapType.副本 || mapConfig.mapId == EGameMap.海岛营地 || mapConfig.mapId == EGameMap.海岛营地战斗场景)
                    {
                        FTConfig.mapZ = 15f;
                    }
                    else
                    {
                        FTConfig.mapZ = 13f;
                    }
                    break;
            }

            FTConfig.cameraSize = 4.75f * FTConfig.mapZ / 13f;

            // 根据地图高度设置层级
            FTConfig.mapSortOrder = (int)(FTConfig.mapZ * -100);

            // Places the map at the chosen depth along local z; x and y are always reset to 0.
            this.transform.localPosition = new Vector3(0, 0, FTConfig.mapZ);
        }

        private void OnDestroy()
        {
            // Progress flags are one-way: EnterCopy is set on leaving any 副本 map, and
            // EnterLivingArea on leaving 生活区 or 初始房间. Neither is cleared here.
            if (mapConfig.mapType == EMapType.副本)
            {
                if (!sceneProxy.EnterCopy)
                {
                    // 设置副本进度节点：进入副本
                    sceneProxy.EnterCopy = true;
                }
            }
            else
            {
                switch (mapConfig.mapId)
                {
                    case EGameMap.生活区:
                    case EGameMap.初始房间:
                        if (!sceneProxy.EnterLivingArea)
                        {
                            // 游戏进度节点：进入地图
                            sceneProxy.EnterLivingArea = true;
                        }
                        break;
                    default:
                        break;
                }
            }

            // This count feeds the 酒馆 arrive-count test in Awake; little-theater visits do not add
            // to it.
            if (!FTConfig.isLittleTheater)
            {
                // 记录地图停留时间
                sceneProxy.AddRoomArriveTime(mapConfig.mapId);
            }

            // Stay time is the whole lifetime since Awake, e.g. created at 12s and destroyed at
            // 42s records 30.
            MapStatistics mapStatistics = new MapStatistics(Time.time - createTime);
            Stars.SingletonMonoBehaviour<SaveService>.Instance.AddStatistics(mapStatistics);
        }

        IEnumerator IELoadingFlag()
        {
            // The timeout is 5 seconds, or 1 second in 测试演出 mode.
            var waitTimeCount = 0f;
            var waitTimeMax = 5f;
            if (FTConfig.runningMode == ERunningMode.测试演出)
            {
                waitTimeMax = 1f;
            }
            
            // Each pass yields a frame before adding deltaTime; once the total exceeds the limit,
            // MapIsValid is forced true. If the map is already valid, the loop is skipped with no
            // yield at all.
            while (!MapMgr.MapIsValid)
            {
                yield return null;

                waitTimeCount += Time.deltaTime;
                if (waitTimeCount > waitTimeMax)
                {
                    MapMgr.MapIsValid = true;
                }
            }

            var mapMgr = GameFacade.GetMapMgr();

            if (timePeriodChanged && MapMgr.currentMapType == EMapType.主城)
            {
                // 播放切换环境
                Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIWeather);
            }
            else
            {
                // 播放环境音效
                mapMgr.UpdateMapBgm();
            }

            mapMgr.ChangeSoundEffect(mapConfig.mapId);
            mapMgr.UpdateWeather();
            // onLoaded runs after audio, weather and camera have been updated, so queued movies
            // start with the new map's environment in place.
            mapMgr.UpdateCamera();

            onLoaded?.Invoke();

            // 界面刷新tips
            if (!FTConfig.isLittleTheater && mapConfig.mapId != EGameMap.射击场地)
            {
                // Restored maps show the info and minimap at once. New maps show them only after
                // the half-second wait below, and only if no dialog is open by then. The minimap
                // is never requested in mobile mode.
                if (isRestoreMap)
                {
                    // 是否显示玩家信息
                    Stars.Game.Get().SendNotification("UI_GAME_INFO_DISPLAY", true);
                    if (!FTConfig.MobileMode)
                    {
                        // 是否显示小地图
                        Stars.Game.Get().SendNotification("UI_MINIMAP_DISPLAY", true);
                    }
                }

                var trackMgr = GameFacade.GetTrackMgr();

                trackMgr.CheckMission(EMissionCondition.进入地图, mapConfig.mapId); // 进入地图的任务检查
                trackMgr.CheckFlow();

                mapMgr.RefreshEventObstacle(); // 刷新手动事件障碍

                mapMgr.RefreshMapMission();

                Stars.SingletonMonoBehaviour<FlipService>.Instance.uiProgress.FinishProgress();
                // WaitForSeconds uses scaled time, so the name tip, input unlock and guide check
                // happen half a second of game time later.
                yield return new WaitForSeconds(0.5f);

                if (!isRestoreMap && !UIService.IsDialogOpen)
                {
                    // 是否显示玩家信息
                    Stars.Game.Get().SendNotification("UI_GAME_INFO_DISPLAY", true);
                    if (!FTConfig.MobileMode)
                    {
                        // 是否显示小地图
                        Stars.Game.Get().SendNotification("UI_MINIMAP_DISPLAY", true);
                    }
                }

                MapTable mapTable = TableService.GetMapTable((uint)mapConfig.mapId);
                // The map name tip appears only when the table's showName equals 1.
                if (mapTable.showName == 1)
                {
                    string text = LocalizationService.GetMapName(mapTable);
                    Stars.Game.Get().SendNotification("CV_GAME_INFO", new TextInfo(text));
                }

                Stars.SingletonMonoBehaviour<UIService>.Instance.AllowPlayerInput();

                // The 时停 guide is checked only on underground 副本 maps.
                if (MapMgr.currentMapType == EMapType.副本 && FTHelper.IsUnderground(mapConfig.mapId))
                {
                    sceneProxy.CheckAndOpenGuide(EGameGuide.时停);
                }
            }
            Debug.Log("地图加载时间：" + (Time.time - createTime));
        }

        // 从表中加入出入口资源点
        private void InitDoor()
        {
            // Each door becomes a temporary flow node in the track manager, triggered by a key
            // click on the door character. The conditions are collected into the node's
            // conditionList, and the transfer movie goes into SpeMovs.
            MapDoorConfig mapDoorConfig = mapConfig.door;
            if (mapDoorConfig != null)
            {
                foreach (var mapDoor in mapDoorConfig.doorList)
                {
                    int targetId = (int)mapDoor.doorId;
                    Character character = GameFacade.GetMapMgr().FoundCharacter(targetId);
                    // GetType equality matches DoorCharacter exactly, so a subclass of it would
                    // not get a flow node.
                    if (character != null && character.GetType() == typeof(LORVETRO.DoorCharacter))
                    {
                        string doorName = mapDoor.GetName() + "场景传送";

                        // 区域流程节点
                        NormalTask mainNode = new NormalTask();
                        mainNode.tid = GameFacade.GetTrackMgr().GetNewFlowId(); 

                        TaskCondition roleNoUarmsCondition = new TaskCondition();
                        roleNoUarmsCondition.eCountOperation = EFlowCondition.托莉可以离开;
                        roleNoUarmsCondition.murmurType = EMurmurOpenType.托莉抱头时和门互动;
                        mainNode.conditionList.Add(roleNoUarmsCondition);

                        TaskCondition roleNotComplyCondition = new TaskCondition();
                        roleNotComplyCondition.eCountOperation = EFlowCondition.托莉需召回;
                        roleNotComplyCondition.murmurType = EMurmurOpenType.托莉离开时和门互动;
                        mainNode.conditionList.Add(roleNotComplyCondition);

                        if (MapMgr.currentMapType == EMapType.副本)
                        {
                            // On 副本 maps, the all-enemies-dead condition is added only for maps
                            // marked leavableWhenEnemyAllDead on first entry, and on swamp maps
                            // only once the gas is switched off.
                            if (mapConfig.leavableWhenEnemyAllDead && sceneProxy.NeverEnterRoom(mapConfig.mapId))
                            {
                                if (!FTHelper.IsSwamp(MapMgr.nowMapId) || sceneProxy.OpenData.CheckOpenKey(EOpenKey.关闭沼泽毒气))
                                {
                                    TaskCondition enemyCompleteCondition = new TaskCondition();
                                    enemyCompleteCondition.eCountOperation = EFlowCondition.怪物全部死亡;
                                    enemyCompleteCondition.murmurType = EMurmurOpenType.房间里有怪物导致无法使用功能;
                                    mainNode.conditionList.Add(enemyCompleteCondition);
                                }
                            }
                        }

                        // 离开房间场景需要打赢怪物
                        if (FTHelper.IsBossRoom(mapConfig.mapId))
                        {
                            TaskCondition enemyCompleteCondition = new TaskCondition();
                            enemyCompleteCondition.eCountOperation = EFlowCondition.怪物全部死亡;
                            enemyCompleteCondition.murmurType = EMurmurOpenType.房间里有怪物导致无法使用功能;
                            mainNode.conditionList.Add(enemyCompleteCondition);
                        }
                        // 离开关卡需要解决怪物
                        if(mapConfig.mapId == EGameMap.关卡2_5)
                        {
                            TaskCondition congCondition = new TaskCondition();
                            congCondition.eCountOperation = EFlowCondition.允许离开关卡5;
                            congCondition.murmurType = EMurmurOpenType.与上锁的门互动;
                            mainNode.conditionList.Add(congCondition);
                        }

                        // 当前门是否允许交互
                        TaskCondition isAllowedCondition = new TaskCondition();
                        isAllowedCondition.eCountOperation = EFlowCondition.允许门互动;
                        // doorIndex ties the 允许门互动 condition to this specific door of the map.
                        isAllowedCondition.doorIndex = mapDoor.index;
                        isAllowedCondition.murmurType = EMurmurOpenType.出入口关闭;
                        mainNode.conditionList.Add(isAllowedCondition);

                        // 需要道具
                        if (mapDoor.needKey)
                        {
                            bool needAddKeyCond = true;

                            // 需要道具
                            TaskCondition itemCondition = new TaskCondition();
                            itemCondition.eCountOperation = EFlowCondition.拥有物品;
                            itemCondition.itemId = (int)mapDoor.itemId;
                            // Item 3 uses the 瑟加Boss房上锁 murmur, and its condition is kept only in
                            // demo builds. Every other key item always adds 与上锁的门互动.
                            if(mapDoor.itemId == 3u)
                            {
                                itemCondition.murmurType = EMurmurOpenType.瑟加Boss房上锁;
                                if (!FTConfig.IsDemo)
                                {
                                    needAddKeyCond = false;
                                }
                            }
                            else
                            {
                                itemCondition.murmurType = EMurmurOpenType.与上锁的门互动;
                            }
                            if(needAddKeyCond) mainNode.conditionList.Add(itemCondition);
                        }

                        // 有时间限制的场景传送
                        if (mapDoor.timePeriod != ETimePeriod.默认)
                        {

                            // The time limit applies when missionRemoveTP is empty or when any
                            // listed mission id is not the current task. It is dropped only when
                            // every listed id is current. int.Parse throws on an empty or
                            // non-numeric entry.
                            bool doorTimmerRemove = false;
                            if (string.IsNullOrEmpty(mapDoor.missionRemoveTP))
                            {
                                doorTimmerRemove = true;
                            }
                            else
                            {
                                string[] missionStrs = mapDoor.missionRemoveTP.Split(',');
                                foreach (var missionStr in missionStrs)
                                {
                                    int missionIdMo = int.Parse(missionStr);
                                    if (!GameFacade.GetTrackMgr().trackMission.CheckNowTask(missionIdMo))
                                    {
                                        doorTimmerRemove = true;
                                    }
                                }
                            }
                            if (doorTimmerRemove)
                            {
                                TaskCondition timeCondition = new TaskCondition();
                                timeCondition.eCountOperation = EFlowCondition.时间;
                                timeCondition.timePeriod = mapDoor.timePeriod;
                                mainNode.conditionList.Add(timeCondition);
                            }
                        }

                        // 需要先完成任务
                        if (!string.IsNullOrEmpty(mapDoor.missionCond))
                        {
                            // Each comma-separated mission id adds its own 完成任务 condition, and all
                            // of them share mapDoor.missionMovie. Id 3002006 uses the 禁止进入沼泽
                            // murmur.
                            string[] missionStrs = mapDoor.missionCond.Split(',');
                            foreach (var missionStr in missionStrs)
                            {
                                int missionId = int.Parse(missionStr);

                                TaskCondition missionCondition = new TaskCondition();
                                missionCondition.eCountOperation = EFlowCondition.完成任务;
                                missionCondition.missionId = missionId;
                                missionCondition.needed = true;
                                missionCondition.taskMovie = mapDoor.missionMovie;

                                if(missionId == 3002006)
                                {
                                    missionCondition.murmurType = EMurmurOpenType.禁止进入沼泽;
                                }
                                else
                                {
                                    missionCondition.murmurType = EMurmurOpenType.与需要完成任务的门互动;
                                }

                                mainNode.conditionList.Add(missionCondition);
                            }
                        }
                        // 触发方式：是否允许玩家点击
                        PlayerEvent touchEvent = new PlayerEvent();
                        touchEvent.map = mapConfig.mapId;
                        touchEvent.characterId = targetId;
                        touchEvent.playerEvent = EPlayerEvent.按键点击;
                        mainNode.evt = touchEvent;

                        // 剧情
                        List<SpecMov> specMovs = new List<SpecMov>();
                        // A second-map exit plays "事件/" plus the second-map type name plus "传送";
                        // every other door plays "事件/场景传送".
                        if (mapDoor.isSecondMapExit)
                        {
                            SpecMov exitSecondMap = new SpecMov();
                            exitSecondMap.movName = "事件/" + mapDoor.secondMapType.ToString() + "传送";
                            specMovs.Add(exitSecondMap);
                        }
                        else
                        {
                            SpecMov changeMap = new SpecMov();
                            changeMap.movName = "事件/场景传送";
                            specMovs.Add(changeMap);
                        }

                        // 交互的剧情
                        string mov = mapDoor.movieExit;
                        // With an exit movie, the main node plays it and links through next to a
                        // second node registered by CreateTempFlow. That second node carries the
                        // door name and transfer movie, and its event sets forceComplate. Without
                        // a movie, the main node carries them itself.
                        if(!string.IsNullOrEmpty(mov))
                        {
                            mainNode.tname = mov;

                            FixedMovie fixedMov = new FixedMovie();
                            fixedMov.eventName = mov;
                            mainNode.fixedMov = fixedMov;

                            // 剧情后续流程节点

                            NormalTask nxtNode = new NormalTask();
                            nxtNode.tid = GameFacade.GetTrackMgr().GetNewFlowId();
                            nxtNode.tname = doorName;
                            nxtNode.SpeMovs = specMovs;

                            PlayerEvent enOpaEvt = new PlayerEvent();
                            enOpaEvt.map = mapConfig.mapId;
                            enOpaEvt.characterId = targetId;
                            enOpaEvt.forceComplate = true;
                            nxtNode.evt = enOpaEvt;
                      
                            GameFacade.GetTrackMgr().CreateTempFlow(nxtNode);

                            List<int> next = new List<int>();
                            next.Add(nxtNode.tid);
                            mainNode.next = next;
                        }
                        else // 无剧情，直接传送
                        {
                            mainNode.tname = doorName;
                            mainNode.SpeMovs = specMovs;
                        }

                        GameFacade.GetTrackMgr().AddTempFlow(mainNode);
                    }
                }
            }
        }

        // 初始化NPC
        private void InitNpc()
        {
            // Cleared first so the 城镇广场 callback sees only NPCs created on this load.
            npcSet.Clear();
            List<NpcPosition> currentNpcs = sceneProxy.GetAllNpcPos(mapConfig.mapId);
            foreach (NpcPosition line in currentNpcs)
            {
                Vector3 v = line.position.V2;

                var opera = new CharacterOperation();
                opera.characterId = line.characterId;
                opera.posture = line.posture;
                opera.direction = line.direction;
                opera.InitPosition = new SVector3(v);

                // Create returns the spawned character, cast to NPC; when it is null, the NPC's
                // sort and facing settings are skipped and its id stays out of npcSet.
                var npc = (NPC)opera.Create(true);
                if (npc)
                {
                    npc.defaultSortingOrder = line.defaultOrder;
                    npc.autoFaceHero = line.autoFaceHero;

                    npcSet.Add(line.characterId);
                }
            }
        }
        private void InitWildlife()
        {
            // Entries are filtered by this map and the SceneProxy's current time period, so the
            // set of animals depends on the period active at load time.
            List<WildlifePosition> currentNpcs = FTConfig.wildlifeData.GetWildlifePos(mapConfig.mapId, sceneProxy.CurrentTimePeriod);
            foreach (WildlifePosition line in currentNpcs)
            {
                // The 508 fox entry is skipped once shrineInteraction is set.
                if (line.characterId == 508 && sceneProxy.OpenData.shrineInteraction)
                {
                    // 已经触发洛德神殿，清除狐狸产生
                    continue;
                }
                wildlifeCount += 1;
                var opera = new CharacterOperation();
                opera.characterId = line.characterId;
                opera.direction = line.direction;
                opera.InitPosition = new SVector3(line.position.V2);

                var npc = opera.Create(true);
                npc.name += wildlifeCount.ToString();
                // Each character id is cast to its own class and given targets from posList1 and
                // posList2. The cast throws if the configured id spawns a different type.
                if (line.characterId == 505)
                {
                    var npc2 = (PatchCrab)npc;
                    npc2.targetPosList = line.posList1;
                    npc2.fobiddenMove = line.fobiddenMove;
                }
                else if (line.characterId == 507)
                {
                    var npc2 = (Owl)npc;
                    npc2.targetPosList = line.posList1;
                }
                else if (line.characterId == 508)
                {
                    var npc2 = (Fox)npc;
                    npc2.targetPos = line.posList1[0].V2;
                }
                else if (line.characterId == 509)
                {
                    var npc2 = (Pigeon)npc;
                    npc2.targetPosList = line.posList1;
                }
                else if (line.characterId == 510)
                {
                    var npc2 = (Squirrel)npc;
                    // Random.Range with ints excludes the upper bound, so with three seats
                    // posIndex is 0, 1 or 2. The same index picks the seat from posList1 and the
                    // target from posList2, so posList2 needs at least as many entries. An empty
                    // posList1 gives index 0 and the lookup throws.
                    npc2.posIndex = UnityEngine.Random.Range(0, line.posList1.Count);
                    var canSit = line.posList1[npc2.posIndex].V2;
                    npc2.transform.localPosition = canSit;
                    npc2.targetPos = line.posList2[npc2.posIndex].V2;
                }
                else if (line.characterId == 511)
                {
                    var npc2 = (Seagull)npc;
                    npc2.startPos = line.posList1[0].V2;
                    npc2.endPos = line.posList2[0].V2;
                }
                else if (line.characterId == 513)
                {
                    var npc2 = (Hare)npc;
                    npc2.posIndex = UnityEngine.Random.Range(0, line.posList1.Count);
                    var canSit = line.posList1[npc2.posIndex].V2;
                    npc2.transform.localPosition = canSit;
                    npc2.targetPos = line.posList2[npc2.posIndex].V2;
                }
                else if (line.characterId == 514)
                {
                    var npc2 = (Crow)npc;
                    npc2.targetPosList = line.posList1;
                }
                else if (line.characterId == 515)
                {
                    var npc2 = (Hummingbird)npc;
                    npc2.targetPosList = line.posList1;
                }
                else if (line.characterId == 516)
                {
                    var npc2 = (Stud)npc;
                    npc2.posIndex = UnityEngine.Random.Range(0, line.posList1.Count);
                    var canSit = line.posList1[npc2.posIndex].V2;
                    npc2.transform.localPosition = canSit;
                    npc2.targetPos = line.posList2[npc2.posIndex].V2;
                }
            }
        }

        // 初始化交互资源点
        private void InitResource()
        {
            MapResourceConfig mapResourceConfig = mapConfig.resource;
            {
                if (mapResourceConfig != null)
                {
                    foreach (MapResourcePoint point in mapResourceConfig.points)
                    {
                        // 毒池关卡的红纹陷阱已经在毒泉洞动画状态机中创建 ERedTrap
                        if (point.needVersion == default(EGameVersion) || point.needVersion == FTConfig.setupConfig.gameVersion)
                        {
                            if (!(point.resourceType == EResourceType.陷阱 && point.trapType == ETrapType.赤纹陷阱))
                            {
                                // Points whose resourceId is 无 are not created.
                                if (point.resourceId != EResourceId.无)
                                {
                                    MapMgr.CreateResource(point);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 在运行模式中显示出入口坐标和敌人坐标
        /// </summary>
        private void OnDrawGizmos()
        {
            // mapConfig is only set in Awake, so nothing is drawn before that.
            if (mapConfig == null) return;

            Gizmos.color = Color.green;
            if (mapConfig.door != null)
            {
                foreach (var mapDoor in mapConfig.door.doorList)
                {
                    // Door born positions are drawn as green spheres at the map's current depth.
                    Vector3 p = mapDoor.bornPos.V2;
                    p.z = transform.position.z;
                    Gizmos.DrawSphere(p, 0.1f);
                }
            }

            var enemyConfig = mapConfig.enemy;
            if (enemyConfig != null)
            {
                var pList = enemyConfig.movePoints;
                if (pList != null)
                {
                    foreach (var line in pList)
                    {
                        // Enemy move points are blue, or green when they belong to the default
                        // batch. Each also gets a range circle and an icon labelled with the enemy
                        // id. The battle area is drawn as a red circle.
                        Color color = Color.blue;
                        if (line.defaultBatch)
                        {
                            color = Color.green;
                        }
                        Gizmos.color = color;

                        Vector3 v = line.position.V2;
                        v.z = transform.position.z;
                        Gizmos.DrawSphere(v, 0.1f);
                        FTGraphic.DrawCircle(v, color, line.range);
                        Gizmos.DrawIcon(v, line.enemyId.ToString()); // 需要打包图标！
                    }
                }
                Vector3 battleCenter = enemyConfig.battleCenter.V2;
                battleCenter.z = transform.position.z;
                FTGraphic.DrawCircle(battleCenter, Color.red, enemyConfig.battleRange);
            }

            var data = FTConfig.wildlifeData;
            if (data != null)
            {
                foreach (WildlifeConfig config in data.data.Values)
                {
                    foreach (WildlifePosition posLine in config.pos)
                    {
                        // Only wildlife entries for this map that have at least one path list are
                        // drawn: yellow for the spawn position and posList1, magenta for posList2.
                        if (posLine.posList1 != null || posLine.posList2 != null)
                        {
                            if (posLine.mapId == mapConfig.mapId)
                            {
                                Gizmos.color = Color.yellow;
                                Vector3 v = posLine.position.V2;
                                v.z = transform.position.z;
                                Gizmos.DrawSphere(v, 0.1f);
                                if (posLine.posList1 != null)
                                {
                                    foreach(SVector2 sv2 in posLine.posList1)
                                    {
                                        Vector3 v2 = sv2.V2;
                                        v2.z = transform.position.z;
                                        Gizmos.DrawSphere(v2, 0.1f);
                                    }
                                }

                                Gizmos.color = Color.magenta;
                                if (posLine.posList2 != null)
                                {
                                    foreach (SVector2 sv2 in posLine.posList2)
                                    {
                                        Vector3 v2 = sv2.V2;
                                        v2.z = transform.position.z;
                                        Gizmos.DrawSphere(v2, 0.1f);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void HandleResource(int characterId)
        {
            Character chara = GameFacade.GetMapMgr().FoundCharacter(characterId);
            // The exact type must be ResourceCharacter; other character types and missing ids are
            // ignored.
            if (chara != null && chara.GetType() == typeof(ResourceCharacter))
            {
                ((ResourceCharacter)chara).InteractiveResource();
            }
        }

        // 开启地图剧情
        public void PlayAnimation(EMapMotion motion)
        {
            Debug.Log("场景动画：" + motion.ToString());

            // The finished-state values 水已消失 and 水已注满 are stored in the SceneProxy before
            // animating, so they are kept even when the map has no Animator.
            if(motion == EMapMotion.水消失动画)
            {
                sceneProxy.MapMotionUnderground = EMapMotion.水已消失;
            }
            if(motion == EMapMotion.水注满动画)
            {
                sceneProxy.MapMotionPassage = EMapMotion.水已注满;
            }

            if (animator != null)
            {
                // The Animator integer parameter "EMapMotion" receives the enum's numeric value.
                animator.SetInteger("EMapMotion", (int)motion);
            }
        }

        // 禁用动画
        public void EnableAnimation(bool flag)
        {
            if (animator != null)
            {
                // true re-enables the Animator and false disables it; a map without an Animator
                // ignores the call.
                animator.enabled = flag;
            }
        }

        public void SetBattleDamage(int level)
        {
            if (battleDamage)
            {
                // Forwards the level to BattleDamage only when Awake found one on a 副本 map.
                battleDamage.SetDamage(level);
            }
        }
    }
}
