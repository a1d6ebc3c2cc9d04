/*
 * Attached to scene objects to turn the hero's 2D trigger contact into player events and
 * interaction prompts. LoadEvent sets the map and character id and fetches SceneProxy and
 * MapIndication; some trigger paths read sceneProxy, so it must run first. On entry the component
 * fires the collision-start event and, unless living enemies block it in a 副本 map, calls
 * CreateInteractiveIcon, which finds a key-press event for the target and has the character build
 * the prompt. On exit it fires the collision-leave event, ends its own prompt, and restores NPC
 * facing or hides the map indicator.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
	/**
	 * 场景触发类，可响应到 PlayerEvent
	 **/
    public class SceneTriggerEvent : MonoBehaviour
    {
        // 场景ID
        public EGameMap mapId;
        // 触发角色
        public int characterId;
        // 指示图标
        public GameObject icon;
        private SceneProxy sceneProxy;
        public MapIndication mapIndication { get; set; }

        public void LoadEvent(EGameMap gameMap, int eCharacter)
        {
            mapId = gameMap;
            characterId = eCharacter;
            sceneProxy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            // GetComponentInParent also checks this object itself, so a MapIndication here or on
            // any ancestor is picked up; it is null when there is none.
            mapIndication = transform.GetComponentInParent<MapIndication>();
        }


        void OnDestroy()
        {
            // Destroying the object hides and releases any live icon and clears the listener's
            // current event.
            DestroyInteractiveIcon();
        }

        /// <summary>
        /// 生成角色交互提示
        /// </summary>
        /// <param name="checkIcon"></param>
        /// <returns></returns>
        public InteractiveEvent CreateInteractiveIcon(bool checkIcon = true)
        {
            PlayerEvent playerEvent = null;
            int targetId = characterId;

            // 时灵事件
            if (FTHelper.IsTimeSoul(characterId))
            {
                // Time-soul ids all resolve to target id 2 for event lookup and the NPC checks,
                // while characterId itself is still used for the 4101 and 3014 checks below.
                targetId = 2;
            }

            // 如果有当前事件，则优先判断。主要是当前对象退出的时候，又要重新设置当前事件
            if (PlayerEventListener.HasCurrentEvent())
            {
                // If an event is already current and this target has an effective key-press event,
                // the current one is exited first, and the found event is reused below instead of
                // being looked up again.
                playerEvent = PlayerEventListener.CheckEventEffective(mapId, targetId, EPlayerEvent.按键点击);

                if (playerEvent != null) 
                {
                    PlayerEventListener.ExitCurrentEvent();
                }
            }

            // 优先使用配置的图标
            if (icon == null || !checkIcon)
            {
                // Reached only when no icon is set or checkIcon is false; a configured icon with
                // checkIcon true makes the method return null. An NPC whose interaction OpenData
                // does not allow also returns null before anything else happens.
                bool include = FTHelper.IsNpc(targetId);

                if (include && !sceneProxy.OpenData.CheckInteractiveAllow(targetId))
                    return null;

                if (include)
                {
                    NPC npc = transform.GetComponent<NPC>();
                    // NPCs with autoFaceHero turn toward the hero as the prompt appears.
                    if (npc.autoFaceHero)
                    {
                        npc.FaceToCharacter(SingletonMonoBehaviour<PlayerService>.Instance.Hero);
                    }

                    // 闲聊触发
                    if (npc.AllowMurmur())
                    {
                        GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.靠近角色触发朝向, targetId);

                        // 进入工坊二层耳语
                        if (MapMgr.lastMapId == EGameMap.工坊二楼)
                        {
                            // This extra murmur fires only when the last map was 工坊二楼 and
                            // GetRoomArriveTime for that room returns 1.
                            if (sceneProxy.GetRoomArriveTime(EGameMap.工坊二楼) == 1) {
                                GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.序章从练功场下来后靠进比陶);
                            }
                        }
                        if (!sceneProxy.OpenData.forbiddenMurmurInHyena)
                        {
                            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.任务完成后靠近角色, targetId);
                        }
                    }
                }

                if (playerEvent == null)
                {
                    // Looked up here only when the current-event check above found nothing.
                    playerEvent = PlayerEventListener.CheckEventEffective(mapId, targetId, EPlayerEvent.按键点击);
                }

                if (playerEvent != null)
                {
                    // 原来不是配置的，则使用固定的
                    Character character = null;

                    if (include || FTHelper.IsPlayer(targetId))
                    {
                        // 获取角色名字
                        CharacterTable evt = TableService.GetCharacterTable((uint)targetId);
                        string name = LocalizationService.GetCharacterName(evt);
                        if (evt.id == 102 && sceneProxy.CurrentChapter == EChapter.序章)
                        {
                            // 序章少女叫做少女
                            name = LocalizationService.GetUIText(EUIText.少女);
                        }
                        character = transform.GetComponent<Character>();
                        icon = ((RoleCharacter)character).interactiveIcon;
                        UILabel label = FTHelper.FindChildNodeComponent<UILabel>(icon, "Name");
                        label.text = FTHelper.BoldText(name);
                        // Each bracket sits 30 units beyond half the label width: a name 100 wide
                        // puts them at -80 and 80, with the name centred at zero.
                        FTHelper.FindChildNode(icon, "左括号").localPosition = new Vector3(-label.width * 0.5f - 30, 0, 0);
                        FTHelper.FindChildNode(icon, "右括号").localPosition = new Vector3(label.width * 0.5f + 30, 0, 0);
                        FTHelper.FindChildNode(icon, "Name").localPosition = Vector3.zero;
                    }
                    else if (FTHelper.IsDoor(targetId) || FTHelper.IsMapObject(targetId) || FTHelper.IsResource(targetId))
                    {
                        bool isDisplay = true;

                        // 获取杠的开关状态
                        character = gameObject.GetComponentInParent<Character>();
                        // For target 4171 the generic icon is assigned only while that
                        // DoorCharacter is open; other doors, map objects and resources always get
                        // it.
                        if (targetId == 4171)
                        {
                            isDisplay = ((DoorCharacter)character).isOpen;
                        }

                        // 配置一个通用的。
                        if (isDisplay)
                        {
                            // Doors, map objects and resources share the cached InteractiveOk
                            // icon, and they also show the parent's MapIndication when one exists.
                            icon = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.InteractiveOk;
                            icon.GetComponentInChildren<AdapterTip>(true).Init("InteractiveOk", 25, 25);

                            // 显示地图传送门图标
                            if (mapIndication != null)
                            {
                                mapIndication.Display(true);
                            }
                        }
                    }

                    // A null icon means no prompt: null is returned and no sound plays. Otherwise
                    // the character builds the InteractiveEvent from the icon, and the event is
                    // bound to this trigger, the player event and the character.
                    if (icon != null)
                    {
                        InteractiveEvent eventScript = character.CreateInteractiveIcon(icon);
                        eventScript.Init(this, playerEvent, character);
                        // characterId 4101 sets FTConfig.elevatorActive while its prompt is up;
                        // DestroyInteractiveIcon clears it again.
                        if (characterId == 4101)
                        {
                            FTConfig.elevatorActive = true;
                        }

                        // Clip 300 plays for every prompt created, and clip 207 plays as well for
                        // characterId 3014.
                        Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(300, 1, false, EAudioType.音效, 0);

                        //进入门
                        if (characterId == 3014)
                        {
                            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(207, 1, false, EAudioType.音效, 0);
                        }

                        return eventScript;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 删除交互提示
        /// </summary>
        public void DestroyInteractiveIcon()
        {
            // Does nothing when no icon is held. Otherwise the icon is hidden and the reference
            // dropped, so a later CreateInteractiveIcon treats this trigger as having no
            // configured icon. The listener's current event is cleared for everyone, not only for
            // this trigger.
            if (icon != null)
            {
                icon.SetActive(false);
                icon = null;

                // 设置当前无效
                PlayerEventListener.SetCurrentEvent(null);

                if (characterId == 4101)
                {
                    FTConfig.elevatorActive = false;
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Ignored entirely while a movie runs, so no player events fire either.
            if (FTConfig.IsMovieRunning)
                return;

            if (FTHelper.IsHero(collision))
            {
                // The collision-start event uses characterId as it is, without mapping time-soul
                // ids to 2.
                PlayerEventListener.ExecuteEventWithCheck(mapId, characterId, EPlayerEvent.碰撞开始);

                // 时灵事件
                if (!FTHelper.IsTimeSoul(characterId))
                {
                    SingletonMonoBehaviour<LogOutService>.Instance.LogDebug(FTHelper.GetCharacterName(characterId) + ":OnTriggerEnter-" + collision.name);
                    bool isCreateIcon = true;

                    // In 副本 maps other than 工坊二楼, living enemies suppress the prompt: on a room's
                    // first entry for every target, and on later entries for everything except
                    // doors.
                    if (MapMgr.currentMapType == EMapType.副本 && mapId != EGameMap.工坊二楼)
                    {
                        if (sceneProxy.NeverEnterRoom(mapId))
                        {
                            //第一次进入
                            if (!SingletonMonoBehaviour<EnemyService>.Instance.IsEnemyAllDead())
                            {
                                isCreateIcon = false;
                            }
                        }
                        else
                        {
                            if (!FTHelper.IsDoor(characterId) && !SingletonMonoBehaviour<EnemyService>.Instance.IsEnemyAllDead())
                            {
                                isCreateIcon = false;
                            }
                        }
                    }
                    if (isCreateIcon)
                    {
                        // 生成交互提示
                        InteractiveEvent eventScript = CreateInteractiveIcon();
                    }
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (FTConfig.IsMovieRunning)
                return;

            if (FTHelper.IsHero(collision))
            {
                // Like entry, the leave event uses the raw characterId.
                PlayerEventListener.ExecuteEventWithCheck(mapId, characterId, EPlayerEvent.碰撞离开);

                // Time-soul triggers skip the icon teardown and the mission check, but still run
                // the NPC and door handling below.
                if (!FTHelper.IsTimeSoul(characterId))
                {
                    SingletonMonoBehaviour<LogOutService>.Instance.LogDebug(FTHelper.GetCharacterName(characterId) + ":OnTriggerExit-" + collision.name);
                    // 自己的离开，才执行离开，主要是遇到重叠的情况
                    if (PlayerEventListener.EqualCurrentEvent(this))
                    {
                        PlayerEventListener.ExitCurrentEvent();
                    }
                    else
                    {
                        DestroyInteractiveIcon();
                    }

                    // 判断是不是资源，用于ICE物件收集任务
                    if (FTHelper.IsMapObject(characterId))
                    {
                        // Map objects report 碰撞物件离开 to the tracker with their own id.
                        GameFacade.GetTrackMgr().CheckMission(EMissionCondition.碰撞物件离开, characterId);
                    }
                }

                if (FTHelper.IsNpc(characterId))
                {
                    NPC npc = transform.GetComponent<NPC>();
                    // Only standing NPCs that auto-face the hero turn back to their
                    // defaultDirection.
                    if (npc.autoFaceHero && npc.modelPosture == EModelPosture.Stand)
                    {
                        npc.ChangeStateDirection(npc.defaultDirection);
                    }
                }
                else if (FTHelper.IsDoor(characterId))
                {
                    // Doors hide the MapIndication that CreateInteractiveIcon showed.
                    if (mapIndication != null)
                    {
                        mapIndication.Display(false);
                    }
                }
            }
        }
    }
}
