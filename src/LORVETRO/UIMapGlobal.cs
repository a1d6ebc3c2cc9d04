/*
 * Fills the map tab with the world maps the save has opened and with the characters found on each
 * scene map. Init records every opened character at its position for the current time period,
 * flags those with showable main or side dialog missions, then clones one map per opened world map
 * from a template and hands the shared per-map info to each entry. Picking a map entry rebuilds
 * the row list of characters via DisplayNpcList; picking a row shows that character's picture via
 * DisplayNpcSprite. The outline material from Init is applied to a map entry's icon while it is
 * picked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UIMapGlobal : UIMapChild
    {
        private Dictionary<EMissionType, HashSet<EGameMap>> npcMissionMapDic = new Dictionary<EMissionType, HashSet<EGameMap>>();

        /// <summary>
        /// Outline material put on a picked map entry's icon; FocusSprite swaps it on and off.
        /// </summary>
        Material matFocus;

        public override void Init(params object[] data)
        {
            //选中效果
            matFocus = new Material(Shader.Find("2DxFX/Standard/Outline"));
            // The outline spread and colour are set once, and every map entry shares the material.
            matFocus.SetFloat("_OutLineSpread", 0.01f);
            matFocus.SetColor("_ColorX", FTConfig.uiIconFocusColor);

            // base.Init clears the id and popup collections, so filling them must come after it.
            base.Init(data);

            //先记录所有角色
            foreach (NpcInfo ni in sceneProxy.saveData.npcInfoDic.Values)
            {
                // Only characters with a positive id that the save has opened are placed. Their
                // position depends on sceneProxy.CurrentTimePeriod, so the same save can place a
                // character elsewhere at another time.
                if (ni.characterId > 0 && sceneProxy.OpenData.CheckCharacterOpen(ni.characterId))
                {
                    NpcPosition np = ni.GetCurrentNpcPos(sceneProxy.CurrentTimePeriod);
                    if (np != null)
                    {
                        MapNpcInfo mni = new MapNpcInfo(np.characterId);
                        if (!mapInfoDic.ContainsKey(np.mapId))
                        {
                            mapInfoDic.Add(np.mapId, new MapInfo());
                        }
                        // Characters are grouped under the scene map they currently stand on; a
                        // map gets its MapInfo when its first character is found.
                        mapInfoDic[np.mapId].npcInfo.Add(np.characterId, mni);
                    }
                }
            }
           
            //再将任务归属更新
            TrackMission tm = GameFacade.GetTrackMgr().trackMission;
            // Mission flags are set only on characters already recorded above, so this must follow
            // the character loop. Main missions load before side missions.
            LoadNpcMission(EMissionType.主线, tm.dialogInMainSet);
            LoadNpcMission(EMissionType.支线, tm.dialogInBranchSet);

            UIMap uiMap = (UIMap)parentUI;

            // A global map id of 0 falls back to the default world map for the popup's starting
            // choice.
            EGlobalMap gmk = MapMgr.globalMapId == 0 ? EGlobalMap.阿斯特拉大陆 : MapMgr.globalMapId;

            if (MapMgr.nowMapId == EGameMap.海岛营地战斗场景)
            {
                gmk = EGlobalMap.酒桶岛;
            }

            string curName = "";
            foreach (EGlobalMap gm in sceneProxy.OpenData.mapGlobalOpenSet)
            {
                string strI18n = LocalizationService.GetUIText((EUIText)((int)(gm) + 160));
                // Dictionary.Add throws if two opened maps share a localized name.
                mapItemIdDic.Add(strI18n, (int)gm);
                if (gm == gmk)
                {
                    curName = strI18n;
                }

                mapItemPopup.items.Add(strI18n);

                // The template needs a child named exactly after the enum value; each clone is
                // renamed to match and placed at the parent's origin.
                GameObject map = UnityEngine.Object.Instantiate(FTHelper.FindChildNode(mapTemplate, gm.ToString()).gameObject);
                map.name = gm.ToString();
                map.transform.SetParent(this.mapParent);
                map.transform.localPosition = Vector3.zero;
                map.transform.localScale = Vector3.one * 0.81f;
                // Keyed by the same number as mapItemIdDic, so ChangeMapItem can go from popup
                // text to map object.
                mapDic.Add((uint)gm, map);

                foreach (UIInteractiveMapInfo uimi in map.GetComponentsInChildren<UIInteractiveMapInfo>())
                {
                    // Every entry receives the same mapInfoDic, so they all read the character
                    // data gathered above.
                    uimi.InitGlobal(mapInfoDic, uiMap);
                    RegisterAllEvent(uimi);
                }
            }
            // If the starting map is not among the opened maps, curName stays empty and
            // ChangeMapItem finds no match.
            mapItemPopup.value = curName;
            mapItemPopup.SetInfo(curName);
        }

        /// <summary>
        /// For each non-null dialog with a positive, opened mission character whose mission is
        /// showable, looks up where that character stands and flags it in mapInfoDic. Characters
        /// missing from mapInfoDic are skipped, but their map still joins the set stored for this
        /// mission type, replacing any earlier set.
        /// </summary>
        private void LoadNpcMission(EMissionType missionType, HashSet<DialogTable> dialogSet)
        {
            HashSet<EGameMap> mapKeySet = new HashSet<EGameMap>();
            foreach (DialogTable dt in dialogSet)
            {
                if (dt != null)
                {
                    int npcId = (int)dt.missionCharacter;
                    if (npcId > 0 && sceneProxy.OpenData.CheckCharacterOpen(npcId) && GameFacade.GetTrackMgr().trackFlow.CheckDialogMissionShowable(dt.id))
                    {
                        NpcPosition np = sceneProxy.GetCurrentNpcPos(npcId);
                        if (np != null)
                        {
                            mapKeySet.Add(np.mapId);

                            if (mapInfoDic.ContainsKey(np.mapId))
                            {
                                MapInfo mi = mapInfoDic[np.mapId];
                                if (mi.npcInfo.ContainsKey(npcId))
                                {
                                    switch (missionType)
                                    {
                                        case EMissionType.主线:
                                            mi.npcInfo[npcId].missionMainLine = true; break;
                                        case EMissionType.支线:
                                            mi.npcInfo[npcId].missionBranch = true; break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            npcMissionMapDic[missionType] = mapKeySet;
        }

        /// <summary>
        /// Always clears the grid and the entry's row list first, so passing false only empties the
        /// list.
        /// </summary>
        public void DisplayNpcList(UIInteractiveMapInfo interactiveMapInfo, bool activeFlag)
        {
            UIMap uiMap = (UIMap)parentUI;
            FTHelper.DestroyChildren(uiMap.mapInfoGrid.transform);
            interactiveMapInfo.itemInteractiveList.Clear();
            if (activeFlag && interactiveMapInfo.mapInfoList.Count > 0)
            {
                int count = 0;
                // Rows are unique by displayed name: for two characters with the same name, only
                // the first gets a row, with that character's id and mission icon.
                HashSet<string> npcNamesed = new HashSet<string>();
                foreach (MapInfo mi in interactiveMapInfo.mapInfoList)
                {
                    foreach (MapNpcInfo mni in mi.npcInfo.Values)
                    {
                        if (mni.npcId == 132)
                        {
                            //河狸不标记 列表不显示
                            continue;
                        }
                        CharacterTable ct = TableService.GetCharacterTable((uint)mni.npcId);
                        if (ct == null)
                        {
                            UnityEngine.Debug.LogError("NPC无效：" + mni.npcId);
                            continue;
                        }
                        string npcName = LocalizationService.GetCharacterName(ct);

                        if (npcNamesed.Contains(npcName))
                        {
                            //已经有同名的了,不再加
                            continue;
                        }
                        npcNamesed.Add(npcName);
                        GameObject item = UnityEngine.Object.Instantiate(uiMap.npcItemTemplate, uiMap.mapInfoGrid.transform);
                        item.SetActive(true);
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localScale = Vector3.one;

                        FTHelper.FindChildNodeComponent<UILabel>(item, "npc").text = npcName;
                        //任务图标
                        string missionNameStr = "";
                        // Main mission is checked last, so a character with both flags shows the
                        // main mission icon.
                        if (mni.missionBranch)
                        {
                            missionNameStr = "支线任务";
                        }
                        if (mni.missionMainLine)
                        {
                            missionNameStr = "主线任务";
                        }
                        UISprite m = FTHelper.FindChildNodeComponent<UISprite>(item, "mission");
                        if (string.IsNullOrEmpty(missionNameStr))
                        {
                            m.gameObject.SetActive(false);
                        }
                        else
                        {
                            m.spriteName = missionNameStr;
                        }

                        // Each row becomes a resource interactive whose y counts from 0 in display
                        // order, which gamepad navigation uses as the row index.
                        UIInteractiveResource uiInteractive = item.AddComponent<UIInteractiveResource>();
                        uiInteractive.characterId = mni.npcId;
                        uiInteractive.y = count;
                        count++;

                        RegisterAllEvent(uiInteractive);
                        interactiveMapInfo.itemInteractiveList.Add(uiInteractive);
                    }
                }
                uiMap.mapInfoGrid.Reposition();
            }
        }

        /// <summary>
        /// false just hides the picture. true loads it from a file named after the character,
        /// except that the listed id groups share one generic file name each.
        /// </summary>
        public void DisplayNpcSprite(bool flag, int characterId = 0)
        {
            UIMap uiMap = (UIMap)parentUI;
            uiMap.npcSprite.gameObject.SetActive(flag);
            if (flag)
            {
                string name = FTHelper.GetCharacterName(characterId);
                switch (characterId)
                {
                    case 114:
                    case 116:
                        name = "混混男";
                        break;
                    case 137:
                        name = "混混女";
                        break;
                    case 147:
                    case 170:
                        name = "羚羊成员男";
                        break;
                    case 148:
                    case 149:
                        name = "羚羊成员女";
                        break;
                    case 151:
                    case 152:
                    case 168:
                        name = "总督警卫";
                        break;
                    case 124:
                    case 126:
                        name = "码头工人1";
                        break;
                    case 143:
                        name = "走私犯水管";
                        break;
                    case 144:
                    case 145:
                        name = "走私犯炸弹";
                        break;
                    case 113:
                    case 153:
                    case 154:
                    case 172:
                    case 173:
                        name = "鬣狗组员";
                        break;
                    case 155:
                    case 163:
                        name = "富人男";
                        break;
                }

                Texture t = TextureService.Instance.LoadTextureRelative("小人/" + name + ".png");
                uiMap.npcSprite.mainTexture = t;
            }
        }

        /// <summary>
        /// Only map entries get scale feedback, at 1.1; for every other interactive the base is not
        /// called, so they never scale.
        /// </summary>
        protected override void FocusScale(GameObject obj, bool isFocus, bool pickOn)
        {
            UIInteractive uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null && uiInteractive is UIInteractiveMapInfo)
            {
                customFocusScale = 1.1f;
                base.FocusScale(obj, isFocus, pickOn);
            }
        }

        /// <summary>
        /// The outline goes on only when pickOn is set and the target is a map entry. Passing a
        /// null material when it is not focused removes the outline.
        /// </summary>
        protected override void FocusSprite(GameObject obj, bool isFocus, bool pickOn)
        {
            base.FocusSprite(obj, isFocus, pickOn);
            if (pickOn)
            {
                UIInteractive uiInteractive = obj.GetComponent<UIInteractive>();
                if (uiInteractive != null && uiInteractive is UIInteractiveMapInfo)
                {
                    Material m = isFocus ? matFocus : null;
                    FTHelper.SetUIWidgetMaterial<UITexture>(FTHelper.FindChildNode(obj, "icon").gameObject, m);
                }
            }
        }

        /// <summary>
        /// Runs the UIMapChild logic first, including the popup-item forwarding. A map entry
        /// becomes currentInteractiveMapInfo, the character picture and resource display are
        /// hidden, and its list is rebuilt; with keyboard and mouse the entry is used at once. A
        /// resource row only shows its character picture.
        /// </summary>
        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);
            UIInteractive uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null)
            {
                if (uiInteractive is UIInteractiveMapInfo)
                {
                    currentInteractiveMapInfo = (UIInteractiveMapInfo)uiInteractive;
                    UIMap uiMap = (UIMap)parentUI;
                    DisplayNpcSprite(false);
                    uiMap.resourceSprite.gameObject.SetActive(false);
                    uiMap.resourceNum.gameObject.SetActive(false);
                    DisplayNpcList(currentInteractiveMapInfo, true);

                    if (FTConfig.kbMouseActive)
                    {
                        currentInteractiveMapInfo.Use();
                    }
                }
                else if (uiInteractive is UIInteractiveResource)
                {
                    UIInteractiveResource nowOver = (UIInteractiveResource)uiInteractive;
                    DisplayNpcSprite(true, nowOver.characterId);
                }
            }
        }

    }
}
