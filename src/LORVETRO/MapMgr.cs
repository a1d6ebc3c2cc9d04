/*
 * Keeps track of the one active map and the state around it. ChangeMap first tears down the old
 * map through DestroyMap. It then loads the map prefab by name, caches that map's obstacle cells
 * on the first visit and gives them to a PathEngine on the map root. DestroyMap records the map
 * being left, can snapshot its roles and camera into TempMapData, and ends with Init, which resets
 * shared services and static flags. RestoreMap later replays such a snapshot as one queued event
 * sequence. The other methods choose camera effects, weather, music and ambient sounds from the
 * current map id and time period, work out walkable ranges from marker characters, and search the
 * map hierarchy for roles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stars;
using UnityEngine;
using Object = UnityEngine.Object;
namespace LORVETRO
{
    public class MapMgr : SubMgr
    {
        /// <summary>
        /// Read by DestroyMap, which copies it into lastMapType, and by UpdateMapBgm,
        /// ChangeSoundEffect and IsLeavable; nothing in this class assigns it.
        /// </summary>
        public static EMapType currentMapType = EMapType.None; //当前地图类型
        /// <summary>
        /// Static, so every reader sees the same value. Init resets it to None, and ChangeMap sets
        /// it only after DestroyMap has returned.
        /// </summary>
        public static EGameMap nowMapId = EGameMap.None;       //当前地图
        public static EGlobalMap globalMapId = EGlobalMap.None;    //当前大地图界面Id
        public static EMiniMap miniMapId = EMiniMap.None;      //当前小地图界面Id
        public static EMapType lastMapType = EMapType.None;    //上一张地图类型
        /// <summary>
        /// lastMapId and lastMapType are written only in DestroyMap, and only while an old map
        /// still exists, so they hold the map being left.
        /// </summary>
        public static EGameMap lastMapId = EGameMap.None;      //上一张地图
        public static bool isNewMap;               //是否在最近的1帧创建了新地图
        public Transform nowMapTrans;          //当前地图的transform
        public Map mapComponent;                  //当前地图的组件
        public EMapMotion nowMapMotion;                //当前地图的效果类型
        /// <summary>
        /// Cleared by Init on every teardown; nothing in this class sets it back to true.
        /// </summary>
        public static bool MapIsValid = false;    //地图是否有效，收图结束之后
        /// <summary>
        /// Set true only by SetAllowLeaving and cleared by Init, so it never outlives the map it
        /// was granted on.
        /// </summary>
        public static bool AllowLeaving = false;    //是否允许脱离战斗副本,主要用于公会沉默隐身，需要找俩个人来触发结束战斗
        //记录 MapId 对应的 障碍：第一次进入地图时生成
        public Dictionary<EGameMap, HashSet<Vector3Int>> mapObstacleDic = new Dictionary<EGameMap, HashSet<Vector3Int>>();
        
        //小密说过标记
        public HashSet<string> mapMurmurSet = new HashSet<string>();
        
        //小密没有闲聊过的表达内容标记
        public HashSet<string> mapMurmurExpressSet = new HashSet<string>();
        
        /// <summary>
        /// Both range arrays are computed lazily by GetMapRangeX and GetMapRangeY. Null means not
        /// yet computed, and Init nulls them so each new map recomputes its own bounds.
        /// </summary>
        private float[] mapRangeX; //地图X轴的范围
        private float[] mapRangeY; //地图Y轴的范围

        //用于设置Boss3的速度
        public float bossLine3TimeStart = float.MinValue;
        /// <summary>
        /// These defaults keep EnterBossRoom1OnTime false until both times are assigned. MaxValue
        /// minus MinValue overflows to positive infinity, which is never less than a finite count.
        /// </summary>
        public float bossLine3TimeEnd = float.MaxValue;
        public float boss1HpRatio = 1;
        
        /// <summary>
        /// Holds the AudioSources started by ChangeSoundEffect so that PlayMapEffect and
        /// PauseMapEffect can reach them. Init destroys their GameObjects and empties the list, so
        /// ambient sounds stop on every map change.
        /// </summary>
        private List<AudioSource> mapEffectList = new List<AudioSource>();
        
        /// <summary>
        /// Replaced on each ChangeMap with the PathEngine found on, or added to, the new map root;
        /// GetPathLine depends on it being set.
        /// </summary>
        public PathEngine pathEngine;
     
        /// <summary>
        /// Holds the most recent snapshot from SaveMapData. Each save overwrites it, and Init
        /// leaves it alone, so it survives the teardown that produced it.
        /// </summary>
        public TempMapData lastMapData;

        /// <summary>
        /// Running Init here gives a fresh manager the same state as after a map teardown: services
        /// reset, player input locked and no map id.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            Init();
        }
        
        //初始化
        private void Init()
        {
            // DestroyMap calls Init, so nowMapId is None between the teardown and the assignment
            // in ChangeMap.
            nowMapId = EGameMap.None;
            // Nulling the cached ranges forces GetMapRangeX and GetMapRangeY to look up the marker
            // characters again on the next map.
            mapRangeX = null;
            mapRangeY = null;
            mapMurmurSet.Clear();
            mapMurmurExpressSet.Clear();
            
            //重置玩家服务
            PlayerService.Instance.characterControlled = null;
            // The controlled character is dropped before the player service resets, so the service
            // no longer holds the old map's character.
            PlayerService.Instance.Resetting();
            //重置敌人服务
            EnemyService.Instance.Resetting();
            //重置道具服务
            PropService.Instance.Resetting();
            //重置游戏对象池服务
            GoCacheService.Instance.ClearAll();

            //停止地图效果音效
            if (mapEffectList.Count > 0)
            {
                foreach (var item in mapEffectList)
                {
                    // Unity's boolean test on an object skips AudioSources that were already
                    // destroyed together with something else.
                    if (item)
                        Destroy(item.gameObject);
                }
                mapEffectList.Clear();
            }

            MapIsValid = false;
            AllowLeaving = false;
            
            //关闭引导框
            UIService.Instance.CloseAllGuide();
            
            //锁定玩家输入
            InputService.DisablePlayerInput = true;
            
            //关闭相机滑动和缩放
            FTConfig.cameraLock = false;
            //关闭窗口剧场
            FTConfig.isLittleTheater = false;
            FTConfig.cameraSizeOffset = 0;
        }
        
        //创建地图
        public void ChangeMap(EGameMap map, Action onLoaded = null, bool destroyMap = true, bool isRestoreMap = false)
        {
            // When destroyMap is false, the previous map object stays in the scene and nowMapTrans
            // is simply pointed at the new one.
            if (destroyMap)  
                //销毁地图
                DestroyMap(map);

            Debug.Log("创建地图：" + map);
            nowMapId = map;
            // The path is built from the enum's name, so each EGameMap value loaded here needs a
            // prefab of the same name under Prefabs\Map.
            var resource = ResourceMgr.GetGameObject($"Prefabs\\Map\\{map}.prefab");
            nowMapTrans = resource.transform;
            // The prefab must carry a Map component, otherwise the next line throws a
            // NullReferenceException.
            mapComponent = nowMapTrans.GetComponent<Map>();
            mapComponent.isRestoreMap = isRestoreMap;

            // This must follow the nowMapId assignment, which it uses as its key, and come before
            // GetTileObstacle below. On a first visit, the reverse order would hand the PathEngine
            // a null set.
            InitTileCellDic();
            //设置回调
            mapComponent.onLoaded = onLoaded;
            // GetOrAddComponent reuses a PathEngine that is already on the prefab instead of
            // adding a second one.
            pathEngine = nowMapTrans.GetOrAddComponent<PathEngine>();
            pathEngine.obstacleSet = GetTileObstacle();
        }
        
        //销毁地图
        public void DestroyMap(EGameMap newMapId = EGameMap.None)
        {
            // With no map loaded, the whole teardown is skipped, including the Init reset and the
            // camera reset.
            if (nowMapTrans != null)
            {
                // These are recorded before Init clears nowMapId; afterwards the outgoing id would
                // be lost.
                lastMapId = nowMapId;
                lastMapType = currentMapType;

                //要离开副本事件则缓存地图数据
                if (FTHelper.IsPlotCopy(newMapId))
                {
                    SaveMapData();
                }

                //打开鬣狗公会就禁用小密
                if (!sceneProxy.OpenData.forbiddenMurmurInHyena && nowMapId == EGameMap.鬣狗公会一楼 &&　newMapId != EGameMap.鬣狗公会二楼)
                    sceneProxy.OpenData.forbiddenMurmurInHyena = true;
                
                GameFacade.GetTrackMgr().GiveUpTempFlow();
                Debug.Log("销毁地图：" + nowMapTrans.gameObject.name);
                // DestroyImmediate removes the old hierarchy within this call rather than at the
                // end of the frame. This matters because ChangeMap loads the new prefab straight
                // afterwards, and hierarchy searches should not find old objects.
                DestroyImmediate(nowMapTrans.gameObject);
                Game.Get().SendNotification("UI_GAME_INFO_DISPLAY", false);
                Game.Get().SendNotification("UI_MINIMAP_DISPLAY", false);

                // Leaving 射击场地 keeps the life-range flows of the current scene; every other map
                // gives them up.
                if (nowMapId != EGameMap.射击场地)
                {
                    GameFacade.GetTrackMgr().GiveUpLifeFlow(EPlayerEvtLifeRange.当前场景);
                }

                // Init runs last because it clears nowMapId, which the checks above still read.
                Init();
                //重置相机状态
                SceneCameraMgr mgr = GameFacade.GetCameraMgr();
                mgr.moveType = ECameraMoveType.None;
                mgr.CloseMapEffect();
            }
        }

        //保存指定地图数据
        public TempMapData SaveMapData()
        {
            // With no map loaded it returns null, and the previous lastMapData is kept.
            if (nowMapTrans == null)
                return null;
            // A new snapshot replaces the previous one rather than merging with it.
            lastMapData = new TempMapData(nowMapId);
            lastMapData.cameraPos = new SVector3(GameFacade.GetCameraMgr().mainCameraTrans.position);
            RoleCharacter[] roleArr = GetAllRole();
            foreach (var role in roleArr)
            {
                // Wildlife is skipped, so RestoreMap never recreates it from a snapshot.
                if (FTHelper.IsWildlife(role.CharacterId)) //不缓存野外生物，他一般有自己的固定组件
                    continue;
                TempRoleData tempRole = new TempRoleData();
                tempRole.characterId = role.CharacterId;
                var pos = role.transform.position;
                // z is forced to 0, so any depth offset on the role is not kept.
                tempRole.pos = new SVector3(pos.x,pos.y,0);
                tempRole.direction = role.currentDirection;
                tempRole.posture = role.modelPosture;
                tempRole.childWood = role.woodenChild;
                if (FTHelper.IsNpc(role.CharacterId))
                {
                    // Any id that IsNpc accepts must belong to an NPC component, otherwise this
                    // cast throws an InvalidCastException.
                    tempRole.autoFaceHero = ((NPC) role).autoFaceHero;
                }
                // The presence of a SceneTriggerEvent is what marks a role as interactive;
                // RestoreMap then recreates it with 创建互动角色 instead of 创建角色.
                if (role.transform.GetComponent<SceneTriggerEvent>() != null)
                {
                    tempRole.isInteractiveRole = true;
                }
                lastMapData.roleList.Add(tempRole);
            }
            return lastMapData;
        }

        /// <summary>
        /// Builds one event list and hands it to the event manager. The order is: fade in the
        /// screen mask, create the scene as a restore, move the camera, create each role (with a
        /// control event right after the hero), then fade out. onLoaded is attached as the
        /// sequence's action.
        /// </summary>
        public void RestoreMap(TempMapData tempMapData,Action onLoaded = null)
        {
            RunNeed runNeed = new RunNeed();
            runNeed.events = new List<BaseEvent>();
            runNeed.action = onLoaded;

            CameraOperation operation1 = new CameraOperation();
            operation1.bools[2] = true;
            operation1.type = MyEventType.相机;
            operation1.eCameraOperation = ECameraOperation.屏幕遮罩;
            operation1.fadeAction = MotionMask.淡入;
            // Only the opening mask event hides the loading display.
            operation1.hideLoading = true;
            runNeed.events.Add(operation1);

            var operation2 = new SceneOperation();
            operation2.bools[2] = true;
            operation2.eMapOperation = EMapOperation.创建场景;
            operation2.type = MyEventType.场景;
            operation2.map = tempMapData.mapId;
            // Marks the scene creation as a restore of saved data rather than a fresh load.
            operation2.isRestoredMap = true;
            runNeed.events.Add(operation2);

            var operation3 = new CameraOperation();
            operation3.bools[2] = true;
            operation3.type = MyEventType.相机;
            operation3.eCameraOperation = ECameraOperation.移动到位置;
            operation3.MovePosition = tempMapData.cameraPos;
            runNeed.events.Add(operation3);

            foreach (var roleData in tempMapData.roleList)
            {
                // 对话回调只要求已出现角色移动，不要求敌人回位
                if(onLoaded == null && FTHelper.IsEnemy(roleData.characterId))
                    continue;
                var operation4 = new CharacterOperation();
                operation4.bools[2] = true;
                operation4.type = MyEventType.角色;
                if (roleData.isInteractiveRole)
                {
                    operation4.eActorOperation = EActorOperation.创建互动角色;
                }
                else
                {
                    operation4.eActorOperation = EActorOperation.创建角色;
                }
                operation4.characterId = roleData.characterId;
                operation4.eRoleState = ERoleState.闲置;
                operation4.posture = roleData.posture;
                operation4.direction = roleData.direction;
                operation4.childWood = roleData.childWood;
                operation4.InitPosition = roleData.pos;
                runNeed.events.Add(operation4);
                
                // The hero's control event is queued directly after its own creation event, so
                // control is granted only once the hero exists.
                if (FTHelper.IsHero(roleData.characterId))
                {
                    //赋予角色控制权
                    var operation5 = new CharacterOperation();
                    operation5.bools[2] = true;
                    operation5.type = MyEventType.角色;
                    operation5.characterId = roleData.characterId;
                    operation5.eActorOperation = EActorOperation.角色控制;
                    operation5.allowControl = true;
                    runNeed.events.Add(operation5);
                }else if (FTHelper.IsNpc(roleData.characterId))
                {
                    // NPCs carry over their saved autoFaceHero setting; other roles keep the
                    // operation's default.
                    operation4.autoFaceHero = roleData.autoFaceHero;
                }
            }

            var operation6 = new CameraOperation();
            operation6.bools[2] = true;
            // The 0.5 second delay holds the mask over the newly created scene a little longer
            // before it fades out.
            operation6.Delay = 0.5f;
            operation6.type = MyEventType.相机;
            operation6.eCameraOperation = ECameraOperation.屏幕遮罩;
            operation6.fadeAction = MotionMask.淡出;
            runNeed.events.Add(operation6);

            // The sequence runs through the event manager, so this method returns before any map
            // is created.
            GameFacade.GetEventMgr().Play(runNeed);
        }

        //更新相机效果（只能创建地图之后使用）
        public void UpdateCamera()
        {
            var cameraMgr = GameFacade.GetCameraMgr();
            // Only the first matching branch applies, so the order of checks decides overlaps. For
            // example, a town indoor map at night gets a screen circle of (0.75, 0.2) and
            // saturation (0.8, 1, 1.05).
            if (FTHelper.IsUnderground(nowMapId))
            {
                cameraMgr.OpenScreenCircle(0.75f,0.3f);
                cameraMgr.OpenSaturation(0.8f,1,1.03f);
            }else if (FTHelper.IsTownIndoor(nowMapId))
            {
                cameraMgr.OpenScreenCircle(0.75f,0.2f);
                // The cellar test comes after the circle call, so the cellar keeps the circle but
                // returns early with its own saturation (1, 1, 1.01).
                if (nowMapId == EGameMap.总督府酒窖)
                {
                    cameraMgr.OpenSaturation(1,1,1.01f);
                    return;
                }
                if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                    cameraMgr.OpenSaturation(0.8f,1,1.05f);
                else
                    cameraMgr.OpenSaturation(1,1,1.05f);
            }else if (FTHelper.IsTownOutdoor(nowMapId) || FTHelper.IsIsland(nowMapId))
            {
                //白天相机Vignette效果有BUG,无法关闭，所以使用阴影代替
                if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                {
                    cameraMgr.OpenScreenCircle(0.75f,0.2f);
                    cameraMgr.OpenSaturation(1,1,1.02f);
                }
                else
                {
                    cameraMgr.OpenShadow();
                    cameraMgr.OpenSaturation(1,1,1.05f);
                }
            }else if (FTHelper.IsLuShanHu(nowMapId))
            {
                if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                {
                    cameraMgr.OpenSaturation(1,1,1.02f);
                }
                else
                {
                    cameraMgr.OpenSaturation(1,1,1.05f);
                }
            }else if (FTHelper.IsHongShanLin(nowMapId))
            {
                if (FTHelper.IsHongShanLinCave(nowMapId))
                {
                    cameraMgr.OpenSaturation(2,1,1.05f);
                }
                else
                {
                    cameraMgr.OpenSaturation(2,1,1.1f);
                }
            }else if (FTHelper.IsSwamp(nowMapId))
            {
                cameraMgr.OpenSaturation(1,1,1.02f);
            }else if (FTHelper.IsSecretTunnel(nowMapId))
            {
                cameraMgr.OpenScreenCircle(0.75f,0.3f);
                if (nowMapId == EGameMap.暗道关卡11)
                {
                    cameraMgr.OpenSaturation(1,1,1.01f);
                    return;
                }
                cameraMgr.OpenSaturation(1,1,1.03f);
            }else if (FTHelper.IsBambooForest(nowMapId))
            {
                if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                {
                    cameraMgr.OpenScreenCircle(0.75f,0.3f);
                    cameraMgr.OpenSaturation(0.6f,1,1.05f);
                }
                else
                {
                    // By day the bamboo forest boss map uses a lower first saturation argument
                    // than other bamboo maps. Both then get the shadow.
                    if (nowMapId == EGameMap.Boss关卡竹林)
                      cameraMgr.OpenSaturation(0.7f,1,1.05f);
                    else
                      cameraMgr.OpenSaturation(1,1,1.05f);
                    cameraMgr.OpenShadow();
                }
            }
            else if (FTHelper.IsGovernorResidence(nowMapId)) //总督府
            {
                if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                {
                    cameraMgr.OpenScreenCircle(0.75f,0.2f);
                    cameraMgr.OpenSaturation(0.6f,1,1.05f);
                }
                else
                {
                    cameraMgr.OpenSaturation(0.8f,1,1.05f);
                }
            }
            else
            {
                // Maps that match no group get saturation (1, 1, 1.05) and no circle or shadow.
                cameraMgr.OpenSaturation(1,1,1.05f);
            }
        }

        public void UpdateWeather()
        {
            // Underground and passage maps return early, so they never reach the sea wave tinting
            // below.
            if (FTHelper.IsUnderground(nowMapId))
            {
                if (sceneProxy.MapMotionUnderground != EMapMotion.无)
                    mapComponent.PlayAnimation(sceneProxy.MapMotionUnderground);
                return;
            }
            if (FTHelper.IsPassage(nowMapId))
            {
                if (sceneProxy.MapMotionPassage != EMapMotion.无)
                    mapComponent.PlayAnimation(sceneProxy.MapMotionPassage);
                return;
            }

            // Every other map gets a PlayAnimation call whatever the time period: 悬崖底部 at night
            // and 无 by day.
            this.mapComponent.PlayAnimation(this.sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚
                ? EMapMotion.悬崖底部
                : EMapMotion.无);
            if (this.sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
            {
                // Large textures are refreshed only at night; by day they are not called at all.
                MapBigTexture[] componentsInChildren = this.nowMapTrans.GetComponentsInChildren<MapBigTexture>();
                if (componentsInChildren != null)
                {
                    foreach (MapBigTexture mapBigTexture in componentsInChildren)
                        mapBigTexture.UpdateWeather();
                }
            }
            // The tag search covers the whole scene, not just the current map's hierarchy.
            var array = GameObject.FindGameObjectsWithTag("SeaWave");
            if (array != null)
            {
                foreach (var gameObject in array)
                {
                    // Reading material gives this renderer its own material instance, so the tint
                    // does not spread to other renderers sharing the asset. Each tagged object
                    // needs a SpriteRenderer.
                    Material material = gameObject.GetComponent<SpriteRenderer>().material;
                    if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                    {
                        // Graveyard maps at night set both tint colours; other maps set only
                        // _TColor2.
                        if (nowMapId is EGameMap.墓地 or EGameMap.墓地战斗场景)
                        {
                            material.SetColor("_TColor1", new Color(0.14901961f, 0.24705882f, 0.37254903f));
                            material.SetColor("_TColor2", new Color(0.29411766f, 0.29411766f, 0.29411766f));
                        }
                        else
                        {
                            material.SetColor("_TColor2", new Color(0f, 0.5921569f, 0.87058824f));
                        }
                    }
                    else
                    {
                        // Day writes only _TColor2, so a _TColor1 set at night on a graveyard wave
                        // stays on that material instance.
                        material.SetColor("_TColor2", new Color(1f, 1f, 1f, 1));
                    }
                }
            }
        }

        /// <summary>
        /// 更新角色序列化图的文理优化度
        /// </summary>
        public void UpdateCharacterShader()
        {
            // GetAllRole returns null when no map is loaded, so the role loop is skipped in that
            // case.
            var roles = GetAllRole();
            if (roles != null)
            {
                foreach (var role in roles)
                {
                    role.roleAnima2D.UpdateShader();
                }
            }

            // Passing true includes inactive resource objects, so hidden ones also get the
            // refreshed shader.
            var backPacks = nowMapTrans.GetComponentsInChildren<ResourceCharacter>(true);
            if (backPacks != null)
            {
                foreach (var pack in backPacks)
                {
                    pack.RefreshShader();
                }
            }
        }

        /// <summary>
        /// 更新背景音乐
        /// </summary>
        public void UpdateMapBgm()
        {
            // This local shadows the inherited sceneProxy field and is fetched from the game's
            // proxy registry instead.
            var sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;

            // A non-zero bgmLock overrides every map-based choice and is cast straight to an audio
            // id.
            var bgmId = sceneProxy.saveData.bgmLock;
            EAudioId audioId = EAudioId.None;
            float audioVolumeOffset = 0f;
            if (bgmId != 0)
            {
                audioId = (EAudioId) bgmId;
            }
            else
            {
                // Only 主城 and 副本 pick music. Any other map type leaves audioId at None, and all
                // background music stops.
                switch (currentMapType)
                {
                    case EMapType.主城:
                        // 指定地图播放特殊背景音乐
                        if (nowMapId == EGameMap.海滩)
                        {
                            audioId = EAudioId.处决前;
                        }
                        else if (FTHelper.IsTown(nowMapId))
                        {
                            if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                            {
                                //酒馆任务完成之前依然播放普通主城背景音乐，其他地图播放正常循环的普通城镇夜晚背景音乐
                                if ((nowMapId == EGameMap.酒馆 || nowMapId == EGameMap.酒馆二楼)
                                    && GameFacade.GetTrackMgr().trackMission.CheckMissionGroupDone(99105))
                                {
                                    audioId = EAudioId.酒馆;
                                    if (nowMapId == EGameMap.酒馆二楼)
                                        audioVolumeOffset = -0.3f;
                                }
                                else
                                    audioId = EAudioId.城镇夜晚;
                            }
                            else if (sceneProxy.CurrentTimePeriod == ETimePeriod.白天)
                            {
                                // A time period other than 夜晚 or 白天 leaves audioId at None for
                                // town maps.
                                audioId = EAudioId.城镇白天;
                            }
                            // Town maps break here, so the underground and island checks below
                            // never apply to them.
                            break;
                        }
                        // 地下区域
                        if (FTHelper.IsUnderground(nowMapId))
                        {
                            audioId = EAudioId.聚集地;
                        }
                        else if (nowMapId == EGameMap.海岛营地 || nowMapId == EGameMap.雪山塔前)
                        {
                            if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
                            {
                                audioId = EAudioId.探索;
                            }
                            else if (sceneProxy.CurrentTimePeriod == ETimePeriod.白天)
                            {
                                audioId = EAudioId.海岛白天;
                            }
                        }
                        break;
                    case EMapType.副本:
                        // The specific boss maps are tested before the generic IsBossRoom check.
                        // 关卡3_1 and 下水道码头 come before IsUnderground, so they get 聚集地 instead of
                        // the sewer battle track.
                        if (nowMapId == EGameMap.Boss关卡陆珊瑚)
                        {
                            audioId = EAudioId.蝠鲼Boss;
                        }
                        else if (nowMapId == EGameMap.Boss关卡总督府)
                        {
                            audioId = EAudioId.最终Boss;
                        }
                        else if (FTHelper.IsBossRoom(nowMapId))
                        {
                            audioId = EAudioId.通用Boss战;
                        }
                        else if (nowMapId == EGameMap.关卡3_1 || nowMapId == EGameMap.下水道码头)
                            audioId = EAudioId.聚集地;
                        else if (FTHelper.IsUnderground(nowMapId))
                            audioId = EAudioId.下水道普通战斗;
                        else if (FTHelper.IsLuShanHu(nowMapId))
                            audioId = EAudioId.陆珊瑚战斗;
                        else
                            audioId = EAudioId.战斗进行中;
                        break;
                }
            }

            // A None id stops all background music instead of leaving the previous track playing.
            if (audioId == EAudioId.None)
            {
                AudioSystem.Get().StopAllBgm();
            }
            else
            {
                AudioSystem.Get().UpdateBgm((uint) audioId, audioVolumeOffset);
            }
        }

        /// <summary>
        /// 当前地图可离开
        /// </summary>
        /// <returns></returns>
        public bool IsLeavable()
        {
            //不明确配置地图为false情况下，不作判断
            if (currentMapType == EMapType.副本)
            {
                // 工坊二楼 is always leavable, even while enemies are alive.
                if (nowMapId == EGameMap.工坊二楼)
                    return true;
                // The enemy check applies only when the map's config asks for it. Maps of any type
                // other than 副本 always return true.
                if (mapComponent.mapConfig.leavableWhenEnemyAllDead && !EnemyService.Instance.IsEnemyAllDead())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 地图加载或关卡刷新，更新EventObstacle触发状态
        /// </summary>
        public void RefreshEventObstacle()
        {
            if (nowMapTrans == null)
                return;
            // Passing true reaches inactive obstacles too, so their state is correct once they are
            // enabled.
            var obstacles = nowMapTrans.GetComponentsInChildren<EventObstacle>(true);
            foreach (var obs in obstacles)
            {
                obs.Init();
            }
        }
        
        /// <summary>
        /// 地图加载或关卡刷新，更新关联的剧情任务状态
        /// </summary>
        public void RefreshMapMission()
        {
            if (nowMapTrans == null)
                return;
            // Mission components are initialised before the NPC icons below are refreshed, and
            // inactive ones are included.
            var mapPlots = nowMapTrans.GetComponentsInChildren<MapMission>(true);
            foreach (var mp in mapPlots)
            {
                mp.Init();
            }
            //刷新Npc头顶的任务中图标
            var mapNpcs = nowMapTrans.GetComponentsInChildren<NPC>(true);
            foreach (var npc in mapNpcs)
            {
                npc.InitMissionIcon();
            }
        }
        
        //切换地图音效   
        public void ChangeSoundEffect(EGameMap mapId)
        {
            // Clip ids are dictionary keys, so each clip is queued at most once, and every entry
            // has a volume offset of 0.
            Dictionary<uint, float> dic = new Dictionary<uint, float>();
            switch (mapId)
            {
                // This group adds 码头夜晚 at any time of day, not only at night.
                case EGameMap.码头:
                case EGameMap.港口战斗场景:
                case EGameMap.星陨桥:
                case EGameMap.海滩:
                case EGameMap.海滩战斗场景:
                case EGameMap.悬崖底:
                case EGameMap.墓地:
                case EGameMap.墓地战斗场景:
                case EGameMap.鬣狗船头:
                case EGameMap.海岛营地:
                case EGameMap.海岛营地战斗场景:
                    dic.Add((uint)EAudioId.码头夜晚, 0);
                    break;

                default:
                    break;
            }
            // The town square ambience is added only at night. By day this switch adds nothing.
            if (sceneProxy.CurrentTimePeriod == ETimePeriod.夜晚)
            {
                switch (mapId)
                {
                    case EGameMap.城镇广场:
                    case EGameMap.广场战斗场景:
                    case EGameMap.平民区:
                    case EGameMap.平民区战斗场景:
                    case EGameMap.岚烟街:
                    case EGameMap.岚烟街战斗场景:
                    case EGameMap.政府街:
                    case EGameMap.羚羊街:
                    case EGameMap.总督花园:
                        dic.Add((uint)EAudioId.城镇广场夜晚, 0);
                        break;
                    default:
                        break;
                }
            }

            // This chain runs at any time of day and adds at most one more clip. Outdoor town,
            // island and bamboo forest maps get 户外夜晚 even by day.
            if (FTHelper.IsTownOutdoor(mapId) || FTHelper.IsIsland(mapId) || FTHelper.IsBambooForest(mapId))
                dic.Add((uint)EAudioId.户外夜晚, 0);
            else if (mapId == EGameMap.工坊)
                dic.Add((uint)EAudioId.工坊, 0);
            else if (mapId == EGameMap.星陨桥)
                dic.Add((uint)EAudioId.星陨桥, 0);
            else if (mapId == EGameMap.鬣狗公会一楼)
                dic.Add((uint)EAudioId.酒吧一楼, 0);
            else if (mapId == EGameMap.鬣狗公会二楼)
                dic.Add((uint)EAudioId.酒吧二楼, 0);
            else if (FTHelper.IsUnderground(mapId) && currentMapType == EMapType.副本)
            {
                if (mapId == EGameMap.Boss关卡巨鼠)
                    dic.Add((uint)EAudioId.Boss关卡巨鼠1, 0);
                else
                    dic.Add((uint)EAudioId.Boss关卡巨鼠, 0);
            }
            if (dic.Count > 0)
            {
                foreach (var kv in dic)
                {
                    // The list is cleared only by Init, so each call adds its sources alongside
                    // any from earlier calls on the same map.
                    var audioSource =AudioSystem.Get().PlayClipByVolumeOffset(kv.Key, kv.Value);
                    mapEffectList.Add(audioSource);
                }
            }
        }

        //播放地图音效
        public void PlayMapEffect()
        {
            // Every stored source is played or paused together; there is no way to target a single
            // clip.
            if (mapEffectList.Count == 0)
                return;
            foreach (var item in mapEffectList)
            {
                item.Play();
            }
        }

        //暂停地图音效
        public void PauseMapEffect()
        {
            if (mapEffectList.Count == 0)
                return;
            foreach (var item in mapEffectList)
            {
                item.Pause();
            }
        }

        /// <summary>
        /// Builds a resource object under the current map root, found through the facade rather
        /// than this instance, so a map must already be loaded.
        /// </summary>
        public static void CreateResource(MapResourcePoint resourcePoint)
        {
            GameObject go = new GameObject();
            go.name = resourcePoint.resourceId.ToString();
            Transform transform = go.transform;
            transform.SetParent(GameFacade.GetMapMgr().nowMapTrans);
            // Casting the two-dimensional position to Vector3 sets z to 0, so resources always sit
            // at zero local depth. The scale conversion does the same.
            transform.localPosition = new SVector3((Vector3)resourcePoint.position.V2).V3;
            transform.localEulerAngles = new Vector3(0, 0, resourcePoint.rotation);
            transform.localScale = new SVector3((Vector3)resourcePoint.scale.V2).V3;
            var res = transform.GetOrAddComponent<ResourceCharacter>();
            // The resource point is also passed on so the component can build its own model from
            // it.
            res.InitResouceModel(resourcePoint);
        }

        //首次进入地图时导入并缓存该地图的障碍格子
        public void InitTileCellDic()
        {
            // Without a current map there is no key, so nothing is imported.
            if (nowMapId == EGameMap.None)
                return;
            // The obstacle cells are imported once per map id and kept for the lifetime of the
            // manager. Init does not clear this dictionary, so later visits reuse the first
            // import.
            if (!mapObstacleDic.ContainsKey(nowMapId))
            {
                // 提取障碍物资源
                var mapCell = MapCellService.ImportCell(nowMapId);
                //使用 三维网格图 数据
                mapObstacleDic.Add(nowMapId, mapCell.GetData());
            }
        }

        public HashSet<Vector3Int> GetTileObstacle()
        {
            if (nowMapId == EGameMap.None)
                return null;
            // Returns the stored set itself, not a copy, so the PathEngine works on the cached
            // instance. It returns null when the map has no entry.
            return mapObstacleDic.ContainsKey(nowMapId) ? mapObstacleDic[nowMapId] : null;
        }

        public float[] GetMapRangeX()
        {
            if(mapRangeX == null)
            {
                // Characters 3001 and 3002 mark the left and right edges. Each bound is pulled 0.1
                // inward; for example, markers at x = -10 and x = 12 give [-9.9, 11.9].
                var minCharacter = FoundCharacter(3001);
                var maxCharacter = FoundCharacter(3002);
                if (minCharacter && maxCharacter)
                {
                    var leftX = minCharacter.transform.position.x + 0.1f;
                    var rightX = maxCharacter.transform.position.x - 0.1f;
                    mapRangeX = new float[2] { leftX, rightX };
                }
                else
                {
                    // If either marker is missing, a new [0, 0] array is returned and nothing is
                    // cached, so the next call tries again.
                    return new float[2];
                }
            }

            return mapRangeX;
        }

        public float[] GetMapRangeY()
        {
            if(mapRangeY == null)
            {
                // Characters 3003 and 3004 mark the top and bottom edges, and the result is stored
                // bottom first. For example, a top at y = 5 and a bottom at y = -3 give [-2.9,
                // 4.9].
                var maxCharacter = FoundCharacter(3003);
                var minCharacter = FoundCharacter(3004);
                if (maxCharacter && minCharacter)
                {
                    var topY = maxCharacter.transform.position.y - 0.1f;
                    var downY = minCharacter.transform.position.y + 0.1f;
                    mapRangeY = new float[2] { downY, topY };
                }
                else
                {
                    // A missing marker again yields an uncached [0, 0].
                    return new float[2];
                }
            }

            return mapRangeY;
        }
        // 输进目的坐标返回一条路线
        public List<Vector3> GetMoveLine(RoleCharacter role,Vector3 to,bool checkCellLine)
        {
            // If the target point is blocked, the method returns null before trying either a
            // straight line or pathfinding.
            if (FTGraphic.CheckMapPointBlock(role, to)) //目标点也不可达
                return null;
            // The start is the role's position at the time of the call.
            Vector3 from = role.transform.position;
            //两点可直线可达
            var line = GetDirectLine(role, from, to);
            if (line != null)
                return line;
            //两点直线不可达，使用寻路达到目的
            return checkCellLine ? GetPathLine(role, from, to) : null;
        }

        public List<Vector3> GetPathLine(RoleCharacter role, Vector3 from, Vector3 to)
        {
            // Depends on the pathEngine set by ChangeMap, and on the obstacle set it was given
            // there.
            return pathEngine.GetLinePoint(role, from, to);
        }

        public List<Vector3> GetDirectLine(RoleCharacter role, Vector3 from, Vector3 to)
        {
            if (FTGraphic.CheckMapRangeBlock(role, from, to))
                return null;
            // A clear straight line is returned as just its two end points.
            return new List<Vector3>{from,to};
        }

        /// <summary>
        /// 找出当前地图下所有的PlayerCharacter
        /// </summary>
        /// <returns></returns>
        public Player[] GetAllPlayer()
        {
            // Includes inactive players, and returns null rather than an empty array when no map
            // is loaded.
            if (nowMapTrans != null)
                return nowMapTrans.GetComponentsInChildren<Player>(true);
            return null;
        }
        /// <summary>
        /// 找出当前地图下所有的roleCharacter
        /// </summary>
        /// <returns></returns>
        public RoleCharacter[] GetAllRole()
        {
            if (nowMapTrans != null)
                return nowMapTrans.GetComponentsInChildren<RoleCharacter>(true);
            return null;
        }

        /// <summary>
        /// 根据CharacterId找出相应的RoleCharacter
        /// </summary>
        /// <param name="characterId"></param>
        /// <returns></returns>
        public RoleCharacter FoundRole(int characterId)
        {
            if (nowMapTrans != null)
            {
                // Inactive roles are searched too, and the first match in hierarchy order is
                // returned when several share an id.
                var characterArr = nowMapTrans.GetComponentsInChildren<RoleCharacter>(true);
                if (characterArr != null)
                {
                    foreach (var item in characterArr)
                    {
                        if (item.CharacterId == characterId)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }

        public Character FoundCharacter(int characterId)
        {
            if (nowMapTrans != null)
            {
                // Searches the broader Character type, which is how GetMapRangeX and GetMapRangeY
                // find their marker characters.
                var characterArr = nowMapTrans.GetComponentsInChildren<Character>(true);
                if (characterArr != null)
                {
                    foreach (var item in characterArr)
                    {
                        if (item.CharacterId == characterId)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 根据名字找出相应的角色
        /// </summary>
        /// <returns></returns>
        public RoleCharacter FoundByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (nowMapTrans != null)
            {
                var characterArr = nowMapTrans.GetComponentsInChildren<RoleCharacter>(true);
                if (characterArr != null)
                {
                    foreach (var item in characterArr)
                    {
                        // Matches the GameObject's name exactly, with case and whitespace
                        // significant.
                        if (item.gameObject.name == name)
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// 找出巴奇
        /// </summary>
        /// <returns></returns>
        public List<GameObject> FoundBaZi()
        {
            if (nowMapTrans != null)
            {
                // No inactive flag is passed, so only active BaZi components are found. The method
                // returns null, not an empty list, when there are none.
                var baGuaFa = nowMapTrans.GetComponentsInChildren<BaZi>();
                if (baGuaFa !=null && baGuaFa.Length > 0)
                {
                    List<GameObject> gameObjects = new List<GameObject>();
                    for (int i = 0; i < baGuaFa.Length; i++)
                    {
                        gameObjects.Add(baGuaFa[i].gameObject);
                    }
                    return gameObjects;
                }
            }
            return null;
        }
        public void SetAllowLeaving()
        {
            // Leaving is granted only in plot copies other than 射击场地. The OperationProgress object
            // from the object cache is told to show that leaving is now allowed.
            if (FTHelper.IsPlotCopy(nowMapId) && nowMapId != EGameMap.射击场地)
            {
                AllowLeaving = true;
                GoCacheService.Instance.OperationProgress.GetComponent<OperationProgress>().ShowAllowLeaving();
            }
        }

        public bool EnterBossRoom1OnTime()
        {
            // True when the elapsed time is below the table's count. For example, start 10, end 70
            // and a count of 90 give 60 < 90, which is true.
            return bossLine3TimeEnd - bossLine3TimeStart < TableService.Instance.GetBossLine3TimeCount();
        }
    }

    /// <summary>
    /// 临时地图
    /// </summary>
    [Serializable]
    public class TempMapData
    {
        public EGameMap mapId; //地图ID
        public List<TempRoleData> roleList = new(); //角色集合

        public SVector3 cameraPos; //相机位置

        /// <summary>
        /// Only the map id is set here; SaveMapData fills the camera position and roles afterwards.
        /// </summary>
        public TempMapData(EGameMap mapId)
        {
            this.mapId = mapId;
        }
    }

    /// <summary>
    /// Holds one role's state as captured by SaveMapData and replayed by RestoreMap as a creation
    /// event. SaveMapData always overwrites direction and posture, so the field defaults below
    /// apply only to instances built elsewhere.
    /// </summary>
    [Serializable]
    public class TempRoleData
    {
        public int characterId;  //角色Id
        public SVector3 pos ;     //坐标
        public EDirection direction = EDirection.Right;    //方向
        public ERoleModelPosture posture = ERoleModelPosture.正常; //躯体形态
        public bool childWood;    //是否木化
        public bool isInteractiveRole; //是否是互动角色
        public bool autoFaceHero; //是否一直面向Hero
    }
}
