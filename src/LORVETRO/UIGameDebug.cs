/*
 * Draws an in-game debug panel with Unity's immediate-mode GUI while FTConfig.showDebug is on, so
 * a tester can jump between map doors, open game screens, change player stats and inventory, and
 * swap characters or weapons. Update counts frames and refreshes an averaged FPS value every half
 * second, and OnGUI prints that value at the top of the panel. OnGUI rebuilds the whole layout on
 * every GUI event, scales sizes from the screen width, and uses four bool toggles to choose which
 * button group is drawn. The scene proxy is assigned only in Start, and the buttons that edit save
 * and player data all read it.
 */
using UnityEngine;
using Stars;
using System.Collections.Generic;
using System;

namespace LORVETRO
{

    /// <summary>
    /// Keeps the panel's toggle state, FPS counters and the two text-field buffers between GUI
    /// passes, because IMGUI holds no state of its own; all drawing happens in OnGUI.
    /// </summary>
    public class UIGameDebug : MonoBehaviour
    {
        /// <summary>
        /// The as cast leaves this null if the registered object is not a SceneProxy. The
        /// attribute, skill, elevator, ornament and character-swap buttons all dereference it.
        /// </summary>
        private SceneProxy sceneProxy;
        void Start()
        {
            sceneProxy = Game.Get().RetrieveProxy(nameof(SceneProxy)) as SceneProxy;
            // Cached so OnGUI can assign it to GUI.skin.font on every pass without asking the
            // localization service again.
            uiFont = LocalizationService.Instance.GetDefaultFont();
        }

        /// <summary>
        /// The four flags are nested display switches. While showDoor is on, everything after the
        /// door list is hidden. While showUI is on, the attribute and misc groups are hidden. While
        /// showAttribute is on, the misc group is hidden. A deeper flag keeps its value while its
        /// group is hidden.
        /// </summary>
        bool showItemNote; // 发送物品提示
        bool showDoor;    //同一地图门口切换
        bool showUI;    // UI入口
        bool showAttribute; //展示修改属性区域

        /// <summary>
        /// Kept between passes because GUILayout.BeginScrollView takes the previous offset and
        /// returns the updated one.
        /// </summary>
        private Vector2 scrollPosition;  //门列表顶部位置

        private float f_Fps; //当前计算的Fps数值
        private float f_LastInterval; //上一次刷新Fps计算时间
        private int i_Frames; //迭代记录此次总帧数
        private float f_UpdateInterval = 0.5f; //刷新Fps的间隔

        private Font uiFont;

        /// <summary>
        /// Both buffers start empty, so the send-item button stays hidden until both fields hold
        /// text.
        /// </summary>
        private string itemTypeStr = "";
        private string itemIdStr = "";

        void Update()
        {
            // Frames are counted only while the panel is enabled, but the time window keeps
            // running. The first reading after the panel is turned back on divides only the recent
            // frames by the whole gap.
            if (FTConfig.showDebug)
            {
                ++i_Frames; //计算Fps

                // f_LastInterval starts at 0, so the first window is measured from application
                // start. Example: 30 frames counted while 0.6 s pass since the last refresh gives
                // 30 / 0.6 = 50 FPS.
                if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
                {
                    f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
                    // The counter is reset and the time stamped together, so the next window
                    // starts from this frame.
                    i_Frames = 0;
                    f_LastInterval = Time.realtimeSinceStartup;
                }
            }
        }

        /// <summary>
        /// Unity calls OnGUI once per GUI event, several times per frame. Every size, style and
        /// skin value below is therefore recomputed on each call, and a button's handler runs only
        /// on the event where its click completes.
        /// </summary>
        void OnGUI()
        {
            // Returning before BeginArea keeps the Begin/End calls balanced while the panel is
            // off.
            if (!FTConfig.showDebug)
                return;

            // Sizes scale with the width relative to FTConfig.screenFullW. A screen half that
            // width gives a scale of 0.5, buttons 16 high and a 14-point font. Button width is
            // always a fifth of the screen width.
            Vector2 uiSize = FTHelper.GetScreenSize();
            //当前缩放比例
            float scaleFactor = uiSize.x / FTConfig.screenFullW;

            //默认Button宽度
            int firstBtnW = Mathf.RoundToInt(uiSize.x / 5f);
            //默认Button高度
            int firstBtnH = Mathf.RoundToInt(32f * scaleFactor);
            //默认字体大小
            int fontSize = Mathf.RoundToInt(28f * scaleFactor);

            // This style is used only for the FPS line, so that line shows red at the scaled size;
            // the other labels use the shared skin.
            GUIStyle style = new GUIStyle()
            {
                border = new RectOffset(10, 10, 5, 5),
                fontSize = fontSize
            };
            style.normal.textColor = Color.red;

            //修改全局Skin
            GUI.skin.font = uiFont;
            // The sizes are written again on every call, so a change in screen size takes effect
            // on the next event. Any IMGUI control drawn with this skin afterwards gets them too.
            GUI.skin.button.fontSize = fontSize;
            GUI.skin.textField.fontSize = fontSize;

            GUI.skin.label.fontSize = Mathf.RoundToInt(25f * scaleFactor);

            // The area covers the whole screen starting 10 pixels down. The area and the vertical
            // group are closed at the end of the method, and every branch below must close its own
            // groups before that.
            GUILayout.BeginArea(new Rect(0, 10, uiSize.x, uiSize.y));
            GUILayout.BeginVertical();
            // Shows the averaged FPS with two decimals, followed by this frame's raw delta time
            // and the fixed step, both in seconds.
            GUILayout.Label("帧率FPS:" + f_Fps.ToString("f2") + "/" + Time.deltaTime.ToString() + "/" + Time.fixedDeltaTime.ToString(), style);
            GUILayout.Label("当前地图:" + MapMgr.nowMapId.ToString());
            // The label names the action the click performs, and the click flips the flag. Every
            // show/hide toggle below uses the same pattern.
            if (GUILayout.Button((showDoor ? "隐藏" : "展示") + "可跳转门口", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
            {
                showDoor = !showDoor;
            }

            if (showDoor)
            {
                // Scrollbar sizes derive from the button height. With firstBtnH at 32, the bar is
                // 48 wide; on a 1080-pixel screen the view is 1080 - 160 = 920 high, leaving a
                // track of 920 - 72 = 848.
                float scrollBtnW = firstBtnH * 1.5f;
                float scrollBtnH = (Screen.height - firstBtnH * 5);
                // These are the skin's own style objects, and nothing in this method restores
                // their fixed sizes. Later vertical scrollbars drawn with this skin therefore keep
                // them.
                GUIStyle hScrollbarStyle = GUI.skin.verticalScrollbar;
                GUIStyle scrollBarStyle = GUI.skin.verticalScrollbarThumb;

                hScrollbarStyle.fixedWidth = scrollBtnW;
                hScrollbarStyle.fixedHeight = scrollBtnH - scrollBtnW * 1.5f;
                scrollBarStyle.fixedWidth = scrollBtnW;
                scrollBarStyle.fixedHeight = scrollBtnW;

                // The view is 1.6 button widths wide. The returned offset is stored back so the
                // scroll position persists across passes.
                scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(firstBtnW * 1.6f), GUILayout.Height(scrollBtnH));
                // Door buttons are listed only once a map manager exists; otherwise an empty
                // scroll view is drawn.
                if (GameFacade.GetMapMgr() != null)
                {
                    // Every configured map contributes its doors, not only the current one. Maps
                    // with a null or empty door list are skipped.
                    foreach (KeyValuePair<EGameMap, MapConfig> kvp in FTConfig.mapData.data)
                    {
                        List<MapDoor> doorList = kvp.Value.door.doorList;
                        if (doorList != null && doorList.Count > 0)
                        {
                            foreach (MapDoor door in doorList)
                            {
                                if (GUILayout.Button(door.GetName(), GUILayout.Height(firstBtnH)))
                                {
                                    // Relocates by the door's index. The tower button below uses
                                    // the same call with a fixed id.
                                    FTConfig.RelocateDoor(door.index);
                                }
                            }
                        }
                    }
                }
                GUILayout.EndScrollView();
            }
            else //不展示可跳转门口功能
            {
                // This toggle and everything after it are drawn only while the door list is
                // hidden.
                if (GUILayout.Button((showUI ? "隐藏" : "展示") + "UI功能入口", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                {
                    showUI = !showUI;
                }

                if (showUI)
                {
                    if (GUILayout.Button("打开存档UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        // Each button in this group opens one screen through UIService, some of
                        // them with an argument. The UIDeal buttons differ only in the number they
                        // pass.
                        UIService.Instance.OpenUI(UIName.UISave, ESaveUIMode.存档);
                    }
                    if (GUILayout.Button("打开属性洗点UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIAttributeReset, 1);
                    }
                    if (GUILayout.Button("打开强化UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIEquipStrengthen);
                    }
                    if (GUILayout.Button("打开烹饪UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UICooking);
                    }
                    if (GUILayout.Button("打开炼金UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIAlchemy);
                    }
                    if (GUILayout.Button("打开重铸UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIAccessoryPro);
                    }
                    if (GUILayout.Button("打开家装UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIHouseDecorate);
                    }
                    if (GUILayout.Button("打开死亡UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        // Both game-over buttons open the same screen with a GameOverInfo. This
                        // one passes the localized failure text first and a fixed second string.
                        // The next one passes an empty first string, the trial-end text and an
                        // extra true.
                        var info = new GameOverInfo(LocalizationService.GetUIText(EUIText.失败), "死于xxx攻击", 1f);
                        UIService.Instance.OpenUI(UIName.UIGameOver, info);
                    }
                    if (GUILayout.Button("打开试玩结束UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        var info = new GameOverInfo("", LocalizationService.GetUIText(EUIText.试玩结束), 1f, true);
                        UIService.Instance.OpenUI(UIName.UIGameOver, info);
                    }
                    if (GUILayout.Button("打开黑市商人UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIDeal, 104);
                    }
                    if (GUILayout.Button("打开流浪商人UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIDeal, 166);
                    }
                    if (GUILayout.Button("打开羚羊商人UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIDeal, 170);
                    }
                    if (GUILayout.Button("打开凯夏UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIDeal, 102);
                    }
                    if (GUILayout.Button("打开玛雅UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIDeal, 117);
                    }
                    if (GUILayout.Button("打开蔬果商贩UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIDeal, 133);
                    }
                    if (GUILayout.Button("打开生鲜商贩UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIDeal, 134);
                    }
                    if (GUILayout.Button("打开香料商贩UI", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        UIService.Instance.OpenUI(UIName.UIDeal, 135);
                    }
                }
                else //不展示UI功能入口
                {
                    // Reached only while the UI entry list is hidden.
                    if (GUILayout.Button((showAttribute ? "隐藏" : "展示") + "修改属性区域", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                    {
                        showAttribute = !showAttribute;
                    }

                    if (showAttribute)
                    {
                        if (GUILayout.Button("各属性+10", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Calls SetStyleAttribute with 10 for each value defined in
                            // EAttributeType, in declaration order.
                            foreach (EAttributeType item in Enum.GetValues(typeof(EAttributeType)))
                            {
                                sceneProxy.SetStyleAttribute(item, 10);
                            }
                        }
                        if (GUILayout.Button("满刻", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Writes the maximum into player data and then sends the table's
                            // maximum through the game's notification system.
                            sceneProxy.PlayerData.stopTimeCount = sceneProxy.PlayerData.stopTimeMax;
                            Game.Get().SendNotification("CV_KE_ADD", TableService.Instance.GetKeMax(), null);
                        }
                        if (GUILayout.Button("时间+半天", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Advances time by the period range read from the table, then confirms
                            // with a floating message.
                            sceneProxy.AddTimePeriod(TableService.Instance.GetTimePeriodRange());
                            UIService.Instance.ShowFloatText("成功增加半天");
                        }
                        if (GUILayout.Button("金币+1000", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Currency is added with item id 0 and the amount as the count. The
                            // send-item path below uses the same form for gold and experience.
                            GameFacade.GetBagMgr().IncreaseItemInBag(0u, 1000, EItemType.金币);
                        }
                        if (GUILayout.Button("升级", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            var hero = PlayerService.Instance.Hero;
                            var shiLing = PlayerService.Instance.ShiLing;
                            // Each character is leveled only if its own truth test passes, so a
                            // missing hero does not stop the ShiLing update, or the reverse. Each
                            // one is passed its own LevelExp value.
                            if (hero)
                            {
                                hero.UpdateLevel(hero.info.attr.LevelExp);
                            }
                            if (shiLing)
                            {
                                shiLing.UpdateLevel(shiLing.info.attr.LevelExp);
                            }
                        }
                        // The label names the state the click switches to. The flag lives on
                        // FTConfig, so it outlives this component.
                        if (GUILayout.Button(FTConfig.heroUndead ? "英雄正常死亡" : "英雄永生", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            FTConfig.heroUndead = !FTConfig.heroUndead;
                        }
                        if (GUILayout.Button("时灵技能点+10", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Only entries whose key passes FTHelper.IsTimeSoul get 10 points;
                            // other players in infoDic are left untouched.
                            foreach (KeyValuePair<EPlayerId, PlayerInfo> kvp in sceneProxy.PlayerData.infoDic)
                            {
                                var pinfo = kvp.Value;
                                if (FTHelper.IsTimeSoul((int)kvp.Key))
                                {
                                    pinfo.skill.AddPoint(10);
                                }
                            }
                        }
                        if (GUILayout.Button("开放所有电梯", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Opens elevator ids 1 through 5 one by one; no other id is touched.
                            sceneProxy.OpenData.OpenElevator(1u);
                            sceneProxy.OpenData.OpenElevator(2u);
                            sceneProxy.OpenData.OpenElevator(3u);
                            sceneProxy.OpenData.OpenElevator(4u);
                            sceneProxy.OpenData.OpenElevator(5u);
                        }
                        if (GUILayout.Button("发放所有强化材料", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Walks every weapon record in every entry of WeaponData. For each
                            // record with a strengthen config, it grants every level's materials
                            // and gold multiplied by that level's totalCount. Example: a material
                            // with number 3, on a level whose totalCount is 4, adds 12. Records
                            // that share an item id are each granted again.
                            foreach (var item in sceneProxy.WeaponData.infoDic.Values)
                            {
                                foreach (var w in item.data.Values)
                                {
                                    var sample = FTConfig.strengthenData.GetConfig(w.weaponItemId);
                                    if (sample != null)
                                    {
                                        var dataList = sample.list;
                                        foreach (var strengthen in dataList)
                                        {
                                            foreach (var m in strengthen.material)
                                            {
                                                GameFacade.GetBagMgr().IncreaseItemInBag(m.id, m.number * strengthen.totalCount, EItemType.材料);
                                            }
                                            // Gold is added only for levels with a positive cost,
                                            // using item id 0 as other currency grants do.
                                            if (strengthen.gold > 0)
                                            {
                                                GameFacade.GetBagMgr().IncreaseItemInBag(0u, strengthen.gold * strengthen.totalCount, EItemType.金币);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (GUILayout.Button("装配形影", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Items 46 and 47 are added only when missing, so repeated clicks do
                            // not stack copies.
                            if (!GameFacade.GetBagMgr().HasItem(46u, 1))
                            {
                                GameFacade.GetBagMgr().IncreaseItemInBag(46u, 1, EItemType.饰品);
                            }
                            if (!GameFacade.GetBagMgr().HasItem(47u, 1))
                            {
                                GameFacade.GetBagMgr().IncreaseItemInBag(47u, 1, EItemType.饰品);
                            }

                            // Slot 0 of the current ShiLing gets item 46's ornament table, and
                            // slot 0 of the current hero gets item 47's. The static combination is
                            // then assigned directly here.
                            var xing = TableService.GetOrnamentTable(46u);
                            var ying = TableService.GetOrnamentTable(47u);
                            sceneProxy.GetPlayerOrnament(sceneProxy.saveData.currentShiLingId).SetOrnament(0, xing);
                            sceneProxy.GetPlayerOrnament(sceneProxy.saveData.currentHeroId).SetOrnament(0, ying);
                            OrnamentMgr.ornamentCombination = EOrnamentCombination.形影;
                        }
                    }
                    else //不展示修改属性区域
                    {
                        if (GUILayout.Button("陆珊瑚大地图", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // InitSecondMapData is called before each GetConfig, so the data is
                            // set up before the lookup. The three map buttons differ only in the
                            // type they pass.
                            FTConfig.InitSecondMapData();
                            SecondMapConfig config = FTConfig.secondMapData.GetConfig(ESecondMapType.陆珊瑚);
                            UIService.Instance.OpenUI(UIName.UISecondMap, config);
                        }
                        if (GUILayout.Button("红杉林大地图", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            FTConfig.InitSecondMapData();
                            SecondMapConfig config = FTConfig.secondMapData.GetConfig(ESecondMapType.红杉林);
                            UIService.Instance.OpenUI(UIName.UISecondMap, config);
                        }
                        if (GUILayout.Button("沼泽大地图", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            FTConfig.InitSecondMapData();
                            SecondMapConfig config = FTConfig.secondMapData.GetConfig(ESecondMapType.沼泽);
                            UIService.Instance.OpenUI(UIName.UISecondMap, config);
                        }
                        if (GUILayout.Button("进入打塔", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Tower data is initialized before relocating to door 240, using the
                            // same relocation call as the door list.
                            FTConfig.InitTowerData();
                            int doorId = 240;
                            FTConfig.RelocateDoor(doorId);
                        }
                        if (GUILayout.Button("进入射击游戏", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Closes the shooting-game screen before the named event movie is
                            // played.
                            UIService.Instance.CloseUI(UIName.UIShootingGame);
                            GameFacade.GetEventMgr().PlayMovie("事件/射击小游戏");
                        }
                        if (GUILayout.Button("切换浮叶风格", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // The previous ShiLing id is kept because the map object to replace is
                            // looked up by that id after the save data already points to the new
                            // one.
                            EPlayerId old = sceneProxy.saveData.currentShiLingId;
                            int newId = (int)EPlayerId.浮叶;
                            sceneProxy.saveData.currentShiLingId = (EPlayerId)newId;
                            sceneProxy.CheckAndOpenCharacter(newId);

                            // When the old role is not found on the map, only the save data and
                            // the CheckAndOpenCharacter call take effect. Otherwise the role's
                            // position, posture and facing are copied into a create operation.
                            var ship = GameFacade.GetMapMgr().FoundRole((int)old);
                            if (ship != null)
                            {
                                var pos = ship.transform.localPosition;
                                CharacterOperation opeCreate = new CharacterOperation();
                                opeCreate.characterId = newId;
                                opeCreate.eRoleState = ERoleState.闲置;
                                opeCreate.posture = ship.modelPosture;
                                opeCreate.direction = ship.currentDirection;
                                // z is set to 0 instead of copying the old object's depth.
                                opeCreate.InitPosition = new SVector3(pos.x, pos.y, 0);
                                //创建此角色
                                Destroy(ship.gameObject);
                                opeCreate.Create(false);
                            }
                        }
                        if (GUILayout.Button("使用希德刀", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // Each weapon button first gives the item if the bag lacks one, then
                            // equips it on the hero.
                            if (!GameFacade.GetBagMgr().HasItem(11u, 1))
                            {
                                GameFacade.GetBagMgr().IncreaseItemInBag(11u, 1, EItemType.装备);
                            }
                            PlayerService.Instance.Hero.ChangeBasicWeapon(11u);
                        }
                        if (GUILayout.Button("使用狙击改装", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            if (!GameFacade.GetBagMgr().HasItem(14u, 1))
                            {
                                GameFacade.GetBagMgr().IncreaseItemInBag(14u, 1, EItemType.装备);
                            }
                            PlayerService.Instance.Hero.ChangeRefitWeapon(14u);
                        }
                        if (GUILayout.Button("使用娃娃改装", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            if (!GameFacade.GetBagMgr().HasItem(15u, 1))
                            {
                                GameFacade.GetBagMgr().IncreaseItemInBag(15u, 1, EItemType.装备);
                            }
                            PlayerService.Instance.Hero.ChangeRefitWeapon(15u);
                        }
                        if (GUILayout.Button("使用气动改装", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            if (!GameFacade.GetBagMgr().HasItem(13u, 1))
                            {
                                GameFacade.GetBagMgr().IncreaseItemInBag(13u, 1, EItemType.装备);
                            }
                            // This button also sets basic weapon 11 before refit 13; the other
                            // refit buttons leave the basic weapon unchanged.
                            PlayerService.Instance.Hero.ChangeBasicWeapon(11u);
                            PlayerService.Instance.Hero.ChangeRefitWeapon(13u);
                        }
                        if (GUILayout.Button("使用盾牌改装", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            if (!GameFacade.GetBagMgr().HasItem(12u, 1))
                            {
                                GameFacade.GetBagMgr().IncreaseItemInBag(12u, 1, EItemType.装备);
                            }
                            PlayerService.Instance.Hero.ChangeRefitWeapon(12u);
                        }
                        if (GUILayout.Button("强制关闭对话", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            // The cast yields null when no UI by that name is returned or it is
                            // another type; in that case nothing happens.
                            var info = UIService.Instance.GetUIBaseByName(UIName.UIDialog) as UIDialog;
                            if (info != null)
                            {
                                info.Close(null);
                            }
                        }
                        if (GUILayout.Button("怪物全部死亡", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            EnemyService.Instance.DeadAll();
                        }
                        if (GUILayout.Button("自动存档", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            SaveService.Instance.SaveDefault();
                        }
                        // The fields are drawn after this button, so text typed into them makes
                        // the button appear from the next GUI event.
                        if (!string.IsNullOrEmpty(itemTypeStr) && !string.IsNullOrEmpty(itemIdStr))
                        {
                            if (GUILayout.Button("发送物品", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                            {
                                // Both fields go through uint.Parse, so they must hold unsigned
                                // decimal integers. The first field takes the numeric EItemType
                                // value, as listed by the help toggle below.
                                uint id = uint.Parse(itemIdStr);
                                EItemType type = (EItemType)uint.Parse(itemTypeStr);
                                // For gold and experience, the second field is an amount, not an
                                // id: entering 500 adds 500 under item id 0. Values above
                                // int.MaxValue become negative in the int cast.
                                if (type == EItemType.金币 || type == EItemType.经验)
                                {
                                    GameFacade.GetBagMgr().IncreaseItemInBag(0u, (int)id, type);
                                }
                                else
                                {
                                    // Other types add one item of that id. The table lookup
                                    // afterwards only decides which message to show, so the add
                                    // has already been called when the failure text appears.
                                    GameFacade.GetBagMgr().IncreaseItemInBag(id, 1, type);
                                    ItemTable itemTable = TableService.GetItemTable(id);
                                    if (itemTable != null)
                                    {
                                        UIService.Instance.ShowFloatText("已获得物品" + itemTable.name);
                                    }
                                    else
                                    {
                                        UIService.Instance.ShowFloatText("失败，请检查配置信息");
                                    }
                                }

                            }
                        }
                        GUILayout.BeginHorizontal();
                        // Each field is half a button wide and writes its edited text back into
                        // its buffer on every pass.
                        itemTypeStr = GUILayout.TextField(itemTypeStr, GUILayout.Width(firstBtnW / 2), GUILayout.Height(firstBtnH));
                        itemIdStr = GUILayout.TextField(itemIdStr, GUILayout.Width(firstBtnW / 2), GUILayout.Height(firstBtnH));
                        GUILayout.EndHorizontal();
                        if (GUILayout.Button((showItemNote ? "隐藏" : "显示") + "发送物品说明", GUILayout.Width(firstBtnW), GUILayout.Height(firstBtnH)))
                        {
                            showItemNote = !showItemNote;
                        }
                        if (showItemNote)
                        {
                            // Lists each EItemType as name=value, skipping value 0, to show the
                            // numbers the first field accepts.
                            foreach (EItemType item in Enum.GetValues(typeof(EItemType)))
                            {
                                if ((int)item != 0)
                                {
                                    GUILayout.Label(item.ToString() + "=" + ((int)item).ToString());
                                }
                            }
                        }
                    }
                }
            }

            // Closes the vertical group and area opened at the top of the method.
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }
}
