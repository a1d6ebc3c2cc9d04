/*
 * Builds the level map panel of the map screen. Init gathers into mapInfoDic, for each map config,
 * the item ids its enemies can drop and its non-Trial resource points give, then builds the opened
 * mini maps unless FTConfig.forbiddenAI is set. RefeshMap clones one map per mini id from a
 * template, fills the popup with their names, adds a rotating pointer to each area interactive and
 * labels the rooms that count as reached. Picking an area lists its item ids as rows through
 * DisplayResourceList, and picking a row shows that item's icon and bag count.
 */
using System.Collections.Generic;
using UnityEngine;
using Stars;
using System;

namespace LORVETRO
{
    public class UIMapLevel : UIMapChild
    {
        public override void Init(params object[] data)
        {
            base.Init(data);
            //统计 item来源
            Dictionary<int, EnemyConfigItem> EnemyDatas = FTConfig.characterData.enemy.data;
            foreach (MapConfig mapConfig in FTConfig.mapData.data.Values)
            {
                // Entries are created once and then kept, so a repeated Init adds ids to the same
                // MapInfo rather than replacing it.
                if (!mapInfoDic.ContainsKey(mapConfig.mapId))
                {
                    mapInfoDic.Add(mapConfig.mapId, new MapInfo());
                }
                MapInfo mapInfo = mapInfoDic[mapConfig.mapId];
                //敌人掉落
                HashSet<EEnemyId> enemySet = new HashSet<EEnemyId>();
                foreach (MapEnemyPoint movePoint in mapConfig.enemy.movePoints)
                {
                    enemySet.Add(movePoint.enemyId);
                }
                foreach (EEnemyId enemyId in enemySet)
                {
                    // Enemies missing from the enemy config, or with no drop configs, add nothing.
                    if (!EnemyDatas.ContainsKey((int)enemyId))
                    {
                        continue;
                    }
                    List<DropConfig> dropConfigs = EnemyDatas[(int)enemyId].dropConfigs;
                    if (dropConfigs == null)
                    {
                        continue;
                    }
                    foreach (DropConfig dropConfig in dropConfigs)
                    {
                        foreach (ItemData itemData in dropConfig.dropItems)
                        {
                            mapInfo.AddItemId(itemData.itemId);
                        }
                    }
                }
                //资源点
                foreach (MapResourcePoint mapPoint in mapConfig.resource.points)
                {
                    // Points that need the Trial version are left out of the source lists.
                    if (mapPoint.needVersion == EVersion.Trial)
                    {
                        continue;
                    }
                    foreach (var dropConfig in mapPoint.dropConfigs)
                    {
                        foreach (ItemData itemData in dropConfig.dropItems)
                        {
                            mapInfo.AddItemId(itemData.itemId);
                        }
                    }
                }
            }
            // With forbiddenAI set, no map is built here.
            if (!FTConfig.forbiddenAI)
            {
                RefeshMap(sceneProxy.OpenData.mapLevelOpenSet);
            }
        }

        public void RefeshMap(HashSet<EMiniMap> miniMapSet)
        {

            //清空
            foreach (GameObject item in mapDic.Values)
            {
                // Clears the maps, the name-to-id lookup and the popup from any earlier call so
                // the rebuild starts empty.
                UnityEngine.Object.Destroy(item);
            }
            mapDic.Clear();
            mapItemIdDic.Clear();
            mapItemPopup.items.Clear();
            // The popup default is the first mini map in set order that has a config, unless the
            // current MapMgr.miniMapId is in the set; e.g. set {A, B} with B current gives B's
            // name.
            string firstName = "";
            foreach (var miniId in miniMapSet)
            {
                MapMiniConfig mapConfig = FTConfig.mapData.GetMiniConfig(miniId);
                if (mapConfig == null)
                {
                    continue;
                }
                UIMap ui = (UIMap)parentUI;
                // The name is the EUIText whose value is the mini id plus 162, e.g. mini id 3
                // reads EUIText value 165.
                string nameStr = LocalizationService.GetUIText((EUIText)(miniId + 162));
                // Dictionary.Add throws on a repeated key, so each mini map name must be distinct.
                mapItemIdDic.Add(nameStr, (int)miniId);

                if (string.IsNullOrEmpty(firstName))
                {
                    firstName = nameStr;
                }
                if (miniId == MapMgr.miniMapId)
                {
                    firstName = nameStr;
                }

                mapItemPopup.items.Add(nameStr);
                //复制地图
                GameObject copyMap = UnityEngine.Object.Instantiate(FTHelper.FindChildNode(mapTemplate, miniId.ToString()).gameObject);
                copyMap.name = miniId.ToString();
                //缓存；
                mapDic.Add((uint)miniId, copyMap);
                Transform copyMapTran = copyMap.transform;
                copyMapTran.SetParent(mapParent);
                // Placed at the centre of mapParent at 0.81 scale.
                copyMapTran.localScale = Vector3.one * 0.81f;
                copyMapTran.localPosition = Vector3.zero;
                //隐藏子节点
                FTHelper.InactiveChildren(copyMapTran, new List<string> { "bg" });
                //创建容器
                GameObject iconParent = UnityEngine.Object.Instantiate(FTHelper.FindChildNode(mapTemplate, "icon").gameObject);
                iconParent.name = "iconParent";
                Transform iconParentTran = iconParent.transform;
                iconParentTran.SetParent(copyMapTran);
                iconParentTran.localPosition = Vector3.zero;
                iconParentTran.localScale = Vector3.one;
                //区域交互
                foreach (var areaUIInteractive in copyMap.GetComponentsInChildren<UIInteractiveMapInfo>(true))
                {
                    //初始化；资源点信息
                    areaUIInteractive.InitLevel(mapInfoDic, ui);
                    //注册点击事件
                    RegisterAllEvent(areaUIInteractive);
                    //选中动画
                    GameObject pointerPickOn = UnityEngine.Object.Instantiate(ui.pointer, areaUIInteractive.transform);
                    pointerPickOn.name = "bgPickOn";
                    pointerPickOn.transform.localPosition = areaUIInteractive.GetCenterOffset();
                    pointerPickOn.transform.localScale = Vector3.one * 0.8f;
                    UITexture t = pointerPickOn.GetComponent<UITexture>();
                    t.color = FTConfig.uiIconFocusColor;
                    t.depth = 1;
                    TweenRotation tweenRotation = pointerPickOn.AddComponent<TweenRotation>();
                    tweenRotation.from = Vector3.zero;
                    tweenRotation.to = new Vector3(0, 0, 360);
                    tweenRotation.duration = 3f;
                    tweenRotation.style = UITweener.Style.Loop;
                }
                //资源点
                if (FTConfig.forbiddenAI)
                {
                    //禁用AI时直接激活所有
                    List<MapMiniResource> resoucePointList = mapConfig.GetResource(EMapResourceType.地图房间);
                    if (resoucePointList != null && resoucePointList.Count > 0)
                    {
                        foreach (MapMiniResource pointData in resoucePointList)
                        {
                            SetMapResource(mapConfig, pointData.mapId);
                        }
                    }
                }
                else
                {
                    EGameMap curMapId = MapMgr.nowMapId;
                    // With nowMapId None no room is labelled; otherwise the current map and every
                    // map in RoomArriveTimes are.
                    if (curMapId != EGameMap.None)
                    {
                        SetMapResource(mapConfig, curMapId);
                        //开启过的
                        foreach (EGameMap gameMap in sceneProxy.RoomArriveTimes.Keys)
                        {
                            // The current map was labelled above, so it is skipped here.
                            if (gameMap != curMapId)
                            {
                                SetMapResource(mapConfig, gameMap);
                            }
                        }
                    }
                }

            }
            // firstName stays empty when no mini map in the set has a config.
            mapItemPopup.value = firstName;
            mapItemPopup.SetInfo(firstName);
        }
        public void SetMapResource(MapMiniConfig mapConfig, EGameMap mapId)
        {
            //显示地图文字
            Transform resoucePointTran = FTHelper.FindChildNode(mapDic[(uint)mapConfig.miniType], mapId.ToString());
            // A clone without a child named after the map id is left unchanged.
            if (resoucePointTran)
            {
                resoucePointTran.gameObject.SetActive(true);
                MapTable mapTable = TableService.GetMapTable((uint)mapId);
                //名称显示
                UILabel label = FTHelper.FindChildNodeComponent<UILabel>(resoucePointTran.gameObject, "name");
                if (label != null)
                {
                    Color32 color = Color.white;
                    // Name labels get a scaled size from 35, white text, an outline in the pick-on
                    // colour, and resize freely to fit the name.
                    label.fontSize = FTConfig.GetScaleSize(35, 0);
                    label.color = color;
                    label.overflowMethod = UILabel.Overflow.ResizeFreely;
                    label.effectStyle = UILabel.Effect.Outline8;
                    label.effectColor = FTConfig.uiPickOnColor;
                    label.effectDistance = Vector2.one * 2.5f;
                    FTConfig.AddLabelMono(label.gameObject, true);
                    label.text = FTHelper.BoldText(LocalizationService.GetMapLevelName(mapTable));
                }
            }
        }

        public void DisplayResourceList(UIInteractiveMapInfo interactiveMapInfo, bool activeFlag)
        {
            UIMap ui = (UIMap)parentUI;
            // Old rows and the area's row list are always cleared; new rows are built only when
            // activeFlag is set and the area has at least one MapInfo.
            FTHelper.DestroyChildren(ui.mapInfoGrid.transform);
            interactiveMapInfo.itemInteractiveList.Clear();
            if (activeFlag && interactiveMapInfo.mapInfoList.Count > 0)
            {
                // y counts from 0 across every MapInfo of the area, so an id found in two MapInfos
                // gets two rows, e.g. y 0 and y 3.
                int i = 0;
                foreach (MapInfo mapInfo in interactiveMapInfo.mapInfoList)
                {
                    foreach (uint id in mapInfo.itemIdSet)
                    {
                        //复制一个资源点展示项
                        GameObject iObj = UnityEngine.Object.Instantiate(ui.resourceItemTemplate, ui.mapInfoGrid.transform);
                        iObj.name = id.ToString();
                        iObj.SetActive(true);
                        iObj.transform.localPosition = Vector3.zero;
                        iObj.transform.localScale = Vector3.one;
                        string name = "";
                        //设置资源展示项图标
                        if (id == 999)
                        {
                            //金钱特殊处理
                            name = LocalizationService.GetUIText(EUIText.金币);
                            //获取金币图标
                            string iconPathModern = "Texture\\物品图标\\" + id + ".png";
                            FTHelper.FindChildNodeComponent<UITexture>(iObj, "icon").mainTexture = 
                            Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute(iconPathModern);
                        }
                        else
                        {
                            ItemTable itemTable = TableService.GetItemTable(id);
                            if (itemTable != null)
                            {
                                name = LocalizationService.GetItemName(itemTable);
                                FTConfig.SetItemTexture(FTHelper.FindChildNodeComponent<UITexture>(iObj, "icon"), id, itemTable);
                            }
                            else
                            {
                                // An id with no item table is logged and its row kept with an
                                // empty name and no icon set.
                                Debug.LogError(id);
                            }
                        }
                        FTHelper.FindChildNodeComponent<UILabel>(iObj, "name").text = name;

                        //添加交互
                        UIInteractiveResource interactive = iObj.AddComponent<UIInteractiveResource>();
                        interactive.id = id;
                        interactive.y = i;
                        i++;
                        RegisterAllEvent(interactive);
                        // Rows are kept on the area and cleared again on the next call.
                        interactiveMapInfo.itemInteractiveList.Add(interactive);
                    }
                }
                ui.mapInfoGrid.Reposition();
            }
        }
        public void DisplayResourceInfo(bool flag, uint itemId = 0)
        {
            UIMap ui = (UIMap)parentUI;
            // Icon and count are shown or hidden together; itemId is read only when flag is set.
            ui.resourceSprite.gameObject.SetActive(flag);
            ui.resourceNum.gameObject.SetActive(flag);
            if (flag)
            {
                //设置信息
                FTConfig.SetItemTexture(ui.resourceSprite, itemId);
                ItemData itemData = GameFacade.GetBagMgr().GetItemData(itemId);
                // An item not in the bag shows 0.
                ui.resourceNum.text = itemData != null ? itemData.num + "" : "0";

            }
        }
        protected override void FocusScale(GameObject obj, bool isFocus, bool pickOn)
        {
            // Only pick-on focus of area interactives scales here: their name child grows to 1.1
            // when focused and returns to 1 otherwise; base.FocusScale is not called.
            if (pickOn)
            {
                UIInteractive interactive = obj.GetComponent<UIInteractive>();
                if (interactive != null && interactive is UIInteractiveMapInfo)
                {
                    var nameTran = FTHelper.FindChildNode(obj, "name");
                    if (nameTran)
                    {
                        nameTran.transform.localScale = Vector3.one * (isFocus ? 1.1f : 1);
                    }
                }
            }
        }
        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);
            UIInteractive interactive = obj.GetComponent<UIInteractive>();
            if (interactive != null)
            {
                if (interactive is UIInteractiveMapInfo)
                {
                    // Stored so the area stays current while its item rows are being picked.
                    currentInteractiveMapInfo = (UIInteractiveMapInfo)interactive;
                    UIMap ui = (UIMap)parentUI;
                    ui.npcSprite.gameObject.SetActive(false);
                    //隐藏物品信息
                    DisplayResourceInfo(false);
                    //激活物品展示
                    DisplayResourceList((UIInteractiveMapInfo)interactive, true);
                    //键鼠模式 直接使用
                    if (FTConfig.kbMouseActive)
                    {
                        // With keyboard and mouse active, picking an area also uses it at once;
                        // otherwise it needs a separate use.
                        currentInteractiveMapInfo.Use();
                    }
                }
                else if (interactive is UIInteractiveResource)
                {
                    UIInteractiveResource interactiveResource = (UIInteractiveResource)interactive;
                    // Picking an item row leaves the area's list in place and only fills in the
                    // icon and count.
                    DisplayResourceInfo(true, interactiveResource.id);
                }
            }
        }

    }
}
