/*
 * Builds the save and load screen. Init reads the mode from data[0] and then calls CreateList.
 * CreateList fills a scrolling grid with one item per manual save, and may add a separate top
 * slot: a new-save slot in 保存 mode, or the default save in the other mode. Hover, focus and click
 * events move the selection. Trigger then asks for confirmation and either writes a manual save
 * through SaveEntry or loads the chosen save into a new game scene. validFlag stops keyboard
 * navigation while a confirmation tip is open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LORVETRO
{
    public class UISave : UIFrame
    {
        public GameObject itemPrefabDesktop;

        public GameObject itemPrefabHandheld;

        public Transform savebox;

        public GameObject topSave;

        /// <summary>
        /// This is created in Init before base.Init, since InitHandheld and InitDesktop both call
        /// Init and SetView on it.
        /// </summary>
        private UIGridScroll itemGridScroll;

        private ESaveUIMode eSaveUIMode;

        private int maxSlot;

        /// <summary>
        /// The last object that received focus; UIClick passes clicks to the base class only after
        /// something has been focused.
        /// </summary>
        private GameObject currentSelection;

        /// <summary>
        /// Local y position of the top slot above the grid: 230 on handheld, or a scaled 190 on
        /// desktop.
        /// </summary>
        private int topSavePosY;

        /// <summary>
        /// Set to false while a confirmation tip is open; the tip's cancel callback sets it back to
        /// true, and the confirm path closes the UI instead.
        /// </summary>
        private bool validFlag = true;

        private float saveItemScale = 1;

        public override void Init(params object[] data)
        {
            // data[0] must be an ESaveUIMode; any mode other than 保存 or 读档 leaves frameName as it
            // was.
            eSaveUIMode = (ESaveUIMode)data[0];
            if (eSaveUIMode == ESaveUIMode.保存)
            {
                frameName = EUIText.保存游戏;
            }
            else
            {
                if (eSaveUIMode == ESaveUIMode.读档)
                {
                    frameName = EUIText.读取游戏;
                }
            }
            frameIcon = "标题存档";
            maxSlot = TableService.Instance.GetMaxSaveSlot();
            itemGridScroll = CreateGridScroll(savebox);
            CurMediator = new UISaveMediator("UISaveMediator", this);
            base.Init(data);
            AudioSystem.Get().PlayClipByVolumePercent(301, 1, false, EAudioType.音效, 0);
            CreateList();
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            topSavePosY = 230;
            if (UIService.Instance.IsOpened(UIName.UIMain))
            {
                // The mask is made fully opaque when the main UI is open underneath.
                maskAlpha = 1;
            }
            itemGridScroll.Init(130, 160, itemPrefabHandheld, false, false);
            itemGridScroll.SetView(1300, 600, Vector2.zero, new Vector2(0, 30f), 20f, 20, FTConfig.uiPickOnColor);
            savebox.localPosition = new Vector3(0, -130f, 0);
            FTConfig.AddFocusMono(itemPrefabHandheld, null, null, null, null);
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();
            // Desktop sizes go through GetScaleSize, and the same scale rate is stored in
            // saveItemScale so the items match the scaled list.
            int listWidth = FTConfig.GetScaleSize(1010);
            int listHeight = FTConfig.GetScaleSize(470);
            topSavePosY = FTConfig.GetScaleSize(190);
            saveItemScale = FTConfig.GetScaleRate();
            FTConfig.SetGoScale(itemPrefabDesktop.transform);
            itemGridScroll.Init((int)100f, (int)120f, itemPrefabDesktop, false, true);
            itemGridScroll.SetView(listWidth, listHeight, Vector2.zero, new Vector2(0, 20f), 10, 10, FTConfig.uiDesktopSilverColor);
            savebox.localPosition = new Vector3(0, -FTConfig.GetScaleSize(100), 0);
            FTConfig.AddFocusMono(itemPrefabDesktop, null, null, null, null);


            #region 标题
            UIFrameDesktop uiFrameDesktop = frameMono as UIFrameDesktop;
            UIListFrame listFrame = uiFrameDesktop.CreateListFrame(centerTransArr[0], 1050, 700, this);
            uiFrameDesktop.SetListTitle(listFrame, frameName, frameIcon);
            listFrame.SetScrollBarColor(itemGridScroll.scrollBar);
            #endregion
        }




        public void CreateList()
        {
            // Called from Init; it rebuilds the whole list, removing any earlier top slot and grid
            // items.
            List<SaveData> dict = SaveService.ManualSave.GetSaveList();
            if (topSave != null)
            {
                // The top slot is reparented under centerTransArr[0] below, so it is destroyed on
                // its own here rather than only through the grid's Clear.
                UnityEngine.Object.DestroyImmediate(topSave);
            }
            itemGridScroll.Clear();
            // The search for the newest save starts from the default save's time, so a manual save
            // is marked new only if it is later than that; with no default save, any manual save
            // with a time after MinValue can win.
            DateTime newTime = (SaveService.DefaultSave == null) ? DateTime.MinValue : SaveService.DefaultSave.saveInfo.time;
            int newSaveId = 0;
            // Row index given to each item; the top slot, when present, takes row 0, and PickOn
            // does not scroll for that row.
            int y = 0;
            bool flag = false;
            SaveData autoData = null;
            int newTopSaveId = 0;
            if (eSaveUIMode == ESaveUIMode.保存)
            {
                // In 保存 mode a new-save slot appears only while free slots remain, or always when
                // EnableTest is set; it carries the id from GetNewSaveId.
                if (FTConfig.EnableTest || dict.Count < maxSlot)
                {
                    newTopSaveId = (int)SaveService.ManualSave.GetNewSaveId();
                    flag = true;
                }
            }
            else
            {
                // In any other mode the top slot shows the default save and keeps id 0.
                autoData = SaveService.DefaultSave;
                if (autoData != null)
                {
                    flag = true;
                }
            }
            if (flag)
            {
                topSave = itemGridScroll.CreateItem("Default");
                topSave.transform.SetParent(centerTransArr[0]);
                // The z of -0.001 also sets this slot apart in UIClick, which applies its dragBox
                // hit test only to items at z 0.
                topSave.transform.localPosition = new Vector3(0, topSavePosY, -0.001f);
                topSave.transform.localScale = Vector3.one * saveItemScale;
                SaveItem saveItem = topSave.AddComponent<SaveItem>();
                if (autoData != null)
                {
                    saveItem.Show(autoData);
                }
                else
                {
                    saveItem.SetHasNot();
                }
                UIInteractive uii3 = topSave.transform.GetOrAddComponent<UIInteractive>();
                uii3.id = (uint)newTopSaveId;
                uii3.x = 0;
                uii3.y = y;
                RegisterHandleEvent(uii3);
                RegisterClick(uii3.gameObject, "UIClick", null, null);
                RegisterMouseHoverOver(uii3.gameObject, "UIHoverOver", null, null);
                itemGridScroll.AddInteractive(uii3);
                y++;
            }
            foreach (SaveData data in dict)
            {
                int id = (int)data.saveInfo.id;
                GameObject go = itemGridScroll.CreateItem(id.ToString());
                SaveItem si = go.AddComponent<SaveItem>();
                if (data != null)
                {
                    si.Show(data);
                    // This tracks the manual save with the latest time. For example, with a
                    // default save at time T and manual saves 3 at T−1 and 5 at T+1, newSaveId
                    // ends as 5.
                    if (data.saveInfo.time > newTime)
                    {
                        newSaveId = id;
                        newTime = data.saveInfo.time;
                    }
                }
                else
                {
                    si.SetHasNot();
                }
                Transform tran = go.transform;
                tran.localScale = Vector3.one * saveItemScale;
                UIInteractive uii = tran.GetOrAddComponent<UIInteractive>();
                uii.id = (uint)id;
                uii.x = 0;
                uii.y = y;
                RegisterHandleEvent(uii);
                RegisterClick(uii.gameObject, "UIClick", null, null);
                RegisterMouseHoverOver(uii.gameObject, "UIHoverOver", null, null);
                itemGridScroll.AddInteractive(uii);
                y++;
            }
            foreach (UIInteractive uii2 in itemGridScroll.interactiveList)
            {
                // This compares the item's id with newSaveId and marks the first match. If no
                // manual save beat the default save, newSaveId stays 0, which matches the
                // default-save top slot in the non-保存 modes.
                if ((long)((ulong)uii2.id) == (long)((ulong)((long)newSaveId)))
                {
                    uii2.GetComponent<SaveItem>().SetNew();
                    break;
                }
            }

            InteractiveUIInit(itemGridScroll.interactiveList, true);
            itemGridScroll.ReposInteractivsScroll();
        }

        public void Update()
        {
            // Keyboard and controller input is handled here only outside mobile mode.
            if (FTConfig.MobileMode)
            {
                return;
            }
            if (validFlag)
            {
                InputKey();
            }
            if (InputService.CheckUIOK())
            {
                if (nowUIInteractive != null)
                {
                    nowUIInteractive.Use();
                }
            }
            if (InputService.CheckUICancel())
            {
                Close(null);
            }
        }

        public override void Trigger(GameObject obj)
        {
            SaveItem si = obj.GetComponent<SaveItem>();
            UIInteractive interactiveItem = obj.GetComponent<UIInteractive>();
            if (eSaveUIMode == ESaveUIMode.保存)
            {
                // Id 0 is ignored in 保存 mode, and returning here also skips the click sound at the
                // end.
                if (interactiveItem.id == 0)
                {
                    return;
                }
                validFlag = false;
                // An existing save and an empty slot get the same flow; only the confirmation text
                // differs (overwrite or save).
                if (si.CheckHas())
                {
                    UIService.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作确认), LocalizationService.GetUIText(EUIText.是否覆盖存档), delegate
                    {
                        SaveEntry(interactiveItem.id);
                    }, delegate
                    {
                        validFlag = true;
                    }, true, null);
                }
                else
                {
                    UIService.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作确认), LocalizationService.GetUIText(EUIText.是否保存存档), delegate
                    {
                        SaveEntry(interactiveItem.id);
                    }, delegate
                    {
                        validFlag = true;
                    }, true, null);
                }
            }
            else
            {
                if (eSaveUIMode == ESaveUIMode.读档 && si.CheckHas())
                {
                    validFlag = false;
                    // The save is fetched before the tip is shown, so the confirm callback loads
                    // the data taken at click time.
                    SaveData save = SaveService.Instance.GetSave((int)interactiveItem.id);
                    UIService.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作确认), LocalizationService.GetUIText(EUIText.是否读取存档), delegate
                    {
                        UIService.Instance.CloseUI(UIName.UISave);
                        AudioSystem.Get().StopAllBgm();
                        // The scene switch runs in the fade callback: running mode is set, the
                        // save data handed to sceneProxy, then the game and minimap UIs are
                        // opened.
                        FlipService.Instance.FadeScreenColorIn(new Callback(delegate ()
                        {
                            FTConfig.runningMode = ERunningMode.正常运行;
                            sceneProxy.SetSaveData(save);
                            UIService.Instance.OpenUI(UIName.UIGame, new GameScene(), new object[0]);
                            UIService.Instance.OpenUI(UIName.UIMiniMap, new MiniMap());
                            LogOutService.Instance.LogInfo("读档 : " + save.saveInfo.name, LogType.Log);
                        }), true);
                    }, delegate
                    {
                        validFlag = true;
                    }, true, null);
                }
            }
            // A click sound plays for every trigger except the 保存 id-0 case, including load
            // attempts on empty slots that do nothing.
            AudioSystem.Get().PlayClipByVolumePercent(319, 1, false, EAudioType.音效, 0);
        }

        public override void UIHoverOver(GameObject obj)
        {
            // Close buttons get the base hover behaviour and do not change the list selection.
            if (obj.name == "Close" || obj.name == "close")
            {
                base.UIHoverOver(obj);
                return;
            }

            var interactive = obj.GetComponent<UIInteractive>();
            // Hovering the current item again does nothing; a new target ends the previous item's
            // highlight before picking on the new one.
            if (interactive == null || nowUIInteractive != interactive)
            {
                if (nowUIInteractive != null)
                {
                    nowUIInteractive.EndPitchOn();
                }
                nowUIInteractive = interactive;
                base.PickOn(obj);
            }
        }

        public override void UIClick(GameObject obj)
        {
            if (!CheckClickEffective())
            {
                return;
            }
            // Items at local z 0 (the grid items, not the top slot) accept a click only when the
            // pointer or first touch also lies over a collider named "dragBox" on the UI hit
            // layer.
            if (obj.transform.localPosition.z == 0)
            {
                Vector3? mousePos = null;
                if (FTConfig.HandheldMode)
                {
                    mousePos = Input.GetTouch(0).position;
                }
                else
                {
                    mousePos = Input.mousePosition;
                }
                bool hit = false;
                Collider2D[] hitColliders = Physics2D.OverlapPointAll(UICamera.mainCamera.ScreenToWorldPoint(mousePos.Value), FTConfig.hitLayeUI);
                if (hitColliders != null && hitColliders.Length > 0)
                {
                    foreach (var c in hitColliders)
                    {
                        if (c.gameObject.name == "dragBox")
                        {
                            hit = true;
                            break;
                        }
                    }
                }
                if (!hit)
                {
                    return;
                }
            }
            if (currentSelection != null)
            {
                base.UIClick(obj);
            }
        }

        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);
            UIInteractive interactiveComp = obj.GetComponent<UIInteractive>();
            // Row 0 is not scrolled to, since the top slot sits outside the scrolled grid when
            // present.
            if (interactiveComp != null && interactiveComp.y != 0)
            {
                itemGridScroll.Scroll(interactiveComp);
            }
        }

        public override void UIFocus(GameObject obj, bool isFocus, bool pickOn)
        {
            base.UIFocus(obj, isFocus, pickOn);
            if (isFocus)
            {
                currentSelection = obj;
            }
        }

        private void SaveEntry(uint saveId)
        {
            // The UI is closed before saving, which also ends the open confirmation flow without
            // resetting validFlag.
            Close(null);
            SaveData newSave = sceneProxy.CopySave();
            // If CopySave returns null, nothing is written.
            if (newSave != null)
            {
                // The copy gets new file info with the chosen slot id, the manual save type and
                // the map id from its origin map data; the track mission then sets its display
                // name before the save is written.
                newSave.saveInfo = new SaveFileInfo(saveId, ESavetype.手动存档, newSave.originMapData.mapId);
                GameFacade.GetTrackMgr().trackMission.SetSaveInfoName(ref newSave.saveInfo);
                SaveService.Instance.SaveFixed(newSave);
            }
        }
    }
}
