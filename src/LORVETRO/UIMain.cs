/*
 * Runs the title menu. Init finds the button container, builds the button list through InitButton
 * and saves statistics. The buttons start hidden at the smaller scale. AlphaUI reveals them after
 * the fade, lays them out with the grid, and only then turns on input. Update handles test
 * shortcuts and, outside mobile mode, keyboard navigation and confirm. Trigger routes a used
 * button by its GameObject name to new game, load, settings, exit or the fighting demo. PickOn and
 * EndPickOn move the marker and swap button scales as the selection changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class UIMain : UIBase
    {
        /// <summary>
        /// Replaced in Init by the child named "Button", so any inspector value is overwritten;
        /// InitButton reads its active UIInteractive children as the menu entries.
        /// </summary>
        public GameObject button;
        public GameObject btnDemo;
        public GameObject btnContinue;
        public GameObject btnNew;
        public GameObject btnSetting;
        public GameObject btnExit;
        public GameObject btnTestMovie;
        public GameObject btnTestFlow;
        public GameObject btnPlot;
        public GameObject btnFighting;
        public GameObject btnStore;
        /// <summary>
        /// Selection marker: hidden during the fade and placed beside the selected button by
        /// PickOn.
        /// </summary>
        public GameObject pitchOn;

        public UIGrid btnGrid;
        /// <summary>
        /// Filled once by InitButton, in child order; AlphaUI re-enables exactly these objects
        /// after the fade.
        /// </summary>
        private List<UIInteractive> btnInteractiveList = new List<UIInteractive>();
        /// <summary>
        /// The selected button is drawn at btnScaleMax and all others at btnScaleMin, so a selected
        /// entry is about 7% larger (0.6 / 0.56).
        /// </summary>
        private float btnScaleMax = 0.6f;
        private float btnScaleMin = 0.56f;
        /// <summary>
        /// Set to true only at the end of AlphaUI, so Update ignores all input while the menu fades
        /// in.
        /// </summary>
        bool enableControl = false;
        /// <summary>
        /// One-shot guards: nothing in this class resets them, so after the first start a later
        /// click on the same entry does nothing.
        /// </summary>
        bool btnNewClicked = false;
        bool btnTestFightingClicked = false;
        public override void Init(params object[] data)
        {
            // InitButton reads this field, so it must be found before InitButton runs.
            button = FTHelper.FindChildNode(gameObject, "Button").gameObject;
            base.Init();
            alphaTime = 1.5f;
            InitButton();
            SingletonMonoBehaviour<SaveService>.Instance.SaveStatisticsData();
        }

        /// <summary>
        /// Touch count from the previous handheld frame; the three-finger shortcut fires only on a
        /// frame where the count jumps from 0 straight to 3. For example, 0→1→3 over two frames
        /// does not fire, because the previous count was 1.
        /// </summary>
        private int lastTouchCount = 0;
        public void Update()
        {
            if (!enableControl)
                return;

            if (FTConfig.EnableTest)
            {
                bool showLoadUI = false;
                if (FTConfig.HandheldMode)
                {
                    //手持模式下3点触控快捷键可以打开读档界面
                    int touchCount = Input.touchCount;
                    if (lastTouchCount == 0 && touchCount == 3)
                        showLoadUI = true;
                    // Stored every frame, so holding three fingers opens the load screen once
                    // rather than every frame.
                    lastTouchCount = touchCount;
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.F2))
                        showLoadUI = true;
                }

                if (showLoadUI)
                    SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UISave, ESaveUIMode.读档);
            }

            if (!FTConfig.MobileMode)
            {
                KBMouseInput.GetMouseLeftDown();
                KBMouseInput.GetMouseRightDown();

                // Keyboard navigation and confirm are suppressed while the save or setup screens
                // are open, so those screens get the keys instead of this menu.
                if (!SingletonMonoBehaviour<UIService>.Instance.IsOpened(UIName.UISave)
                    && !SingletonMonoBehaviour<UIService>.Instance.IsOpened(UIName.UISetUp))
                {
                    InputKey();
                    // Confirm acts on the base class's current selection; the null check covers
                    // the case where nothing is selected yet.
                    if (InputService.CheckHandleKBOK())
                        if (nowUIInteractive != null)
                            nowUIInteractive.Use();
                }
            }
        }

        public override IEnumerator AlphaUI(float aStart, float aEnd, float timeMax, Action finish = null)
        {
            // Hidden first so the marker is not seen at a stale position before the grid has been
            // laid out.
            pitchOn.SetActive(false);
            // Nesting the base coroutine makes the steps below wait until the base fade has
            // finished.
            yield return base.AlphaUI(aStart, aEnd, timeMax, finish);
            for (int i = 0; i < btnInteractiveList.Count; i++)
            {
                // Positions are zeroed before Reposition so the grid lays out the now-visible
                // buttons from a clean state.
                btnInteractiveList[i].transform.localPosition = Vector3.zero;
                btnInteractiveList[i].gameObject.SetActive(true);
            }
            btnGrid.Reposition();
            yield return new WaitForSeconds(0.2f);

            // The current selection is highlighted before input is enabled, so the first key press
            // acts on a visible selection.
            if (nowUIInteractive != null)
                PickOn(nowUIInteractive.gameObject);
            pitchOn.SetActive(true);
            enableControl = true;
        }

        private void InitButton()
        {
            if (FTConfig.EnableTest)
            {
                // Test-only popups are filled from tables; the extra "其它演出" option is treated by
                // TestMovie as having no movie to play.
                btnTestFlow.GetComponent<UIPopupList>().items = TableService.GetSaveEntryList();
                UIPopupList popupList = btnTestMovie.GetComponent<UIPopupList>();
                popupList.items = TableService.GetMovieFileList();
                popupList.items.Add("其它演出");
                btnTestFlow.SetActive(true);
                btnTestMovie.SetActive(true);
            }
            btnNew.SetActive(true);
            btnSetting.SetActive(true);
            // Continue appears only when a save exists. Otherwise Setting and Exit move up one y
            // step to close the gap in the navigation coordinates.
            if (SingletonMonoBehaviour<SaveService>.Instance.CheckSaveFileExist())
            {
                btnContinue.SetActive(true);
            }
            else
            {
                btnSetting.GetComponent<UIInteractive>().y--;
                btnExit.GetComponent<UIInteractive>().y--;
            }

            if(FTConfig.MobileMode)
            {
                // In mobile mode this overrides the decrement above, so Exit's y is 4 whether or
                // not a save exists.
                btnExit.GetComponent<UIInteractive>().y = 4;
            }

            // GetComponentsInChildren(false) returns only active children, so any button still
            // inactive at this point is neither registered nor navigable.
            UIInteractive[] list = button.GetComponentsInChildren<UIInteractive>(false);
            foreach (UIInteractive interactive in list)
            {
                RegisterAllEvent(interactive);
                interactive.transform.localScale = Vector3.one * btnScaleMin;
                // Each button is hidden only after it is collected, because an inactive child
                // would be skipped by the lookup above; AlphaUI shows them again.
                interactive.gameObject.SetActive(false);
                btnInteractiveList.Add(interactive);
            }
            InteractiveUIInit(list, true);
            button.SetActive(true);
        }

        public void LoadFiles(GameObject go)
        {
            SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UISave, ESaveUIMode.读档);
        }

        public void NewGame(GameObject go)
        {
            // The click sound plays before the guard, so repeated clicks still make a sound but
            // start the game only once.
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319u, 1.0f, false, EAudioType.音效);
            if (btnNewClicked)
                return;
            btnNewClicked = true;

            //开新游戏时强制不弹提示
            FTConfig.showFightingTip = false;
            SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
            SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorIn(() =>
            {
                // All new-game state is set inside the fade callback. The save is set before the
                // time period and character calls, and the game and minimap UIs are opened last.
                FTConfig.isNewGame = true;
                FTConfig.runningMode = ERunningMode.正常运行;
                FTConfig.flowFileName = "flowOverture";
                FTConfig.missionFileName = "missionOverture";
                sceneProxy.SetSaveData(SingletonMonoBehaviour<SaveService>.Instance.GetSaveNew());

                sceneProxy.SetTimePeriod(ETimePeriod.夜晚);
                sceneProxy.StopTimePeriod();
                sceneProxy.CheckAndOpenCharacter(107);
                SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIGame, new GameScene());
                SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMiniMap, new MiniMap());
            }, true);
        }

        public void SettingGame(GameObject go)
        {
            SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UISetUp);
        }

        public void ExitGame(GameObject go)
        {
            // Exit needs confirmation: the first callback quits and the second is an empty cancel.
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319u, 1.0f, false, EAudioType.音效);
            SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(
                LocalizationService.GetUIText(EUIText.操作确认),
                LocalizationService.GetUIText(EUIText.是否退出游戏),
                () => { Application.Quit(); },
                () => { }, ignoreClose:true);
        }

        public void TestMovie(GameObject go)
        {
            // UIPopupList.current is the popup raising the change event, so this method only reads
            // a value when it is called from that event.
            string movieName = UIPopupList.current.value;
            // A real movie plays 2.0 seconds later from the "测试/" folder. The setup below runs
            // right away in either case, so choosing "其它演出" opens the game without a movie.
            if(movieName != "其它演出")
            {
                SingletonMonoBehaviour<TimerService>.Instance.RunDeday(2.0f, () =>
                {
                    GameFacade.GetEventMgr().PlayMovie("测试/" + movieName);
                });
            }

            SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
            FTConfig.runningMode = ERunningMode.测试演出;
            FTConfig.heroUndead = true;
            SaveService.SystemSave.showHarm = true;
            // A fresh save is installed first because the character and OpenData changes that
            // follow are made on sceneProxy's current save.
            sceneProxy.SetSaveData(SingletonMonoBehaviour<SaveService>.Instance.GetSaveNew());
            sceneProxy.CheckAndOpenCharacter(2);
            sceneProxy.CheckAndOpenCharacter(50);
            sceneProxy.CheckAndOpenCharacter(49);
            sceneProxy.OpenData.openTimeStop = true;
            sceneProxy.OpenData.meetkaiXia = true;
            sceneProxy.OpenData.statueFitting = true;
            sceneProxy.CurrentTimePeriod = ETimePeriod.白天;
            SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIGame, new GameScene());
            SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMiniMap, new MiniMap());
        }
        
        public void TestSave(GameObject go)
        {
            string flowFileName = go.GetComponent<UIPopupList>().value;
            // The "无" entry means nothing was chosen, so nothing happens.
            if(flowFileName != "无")
            {
                SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
                FTConfig.runningMode = ERunningMode.正常运行;
                FTConfig.heroUndead = true;
                SaveService.SystemSave.showHarm = true;
                SaveData saveData = FTConfig.ImportSaveEntry(flowFileName);
                sceneProxy.SetSaveData(saveData);
                // The second-map dictionary is replaced with an empty one before
                // FTConfig.InitSecondMapData runs.
                sceneProxy.saveData.secondMapDic = new Dictionary<ESecondMapType, SecondMapInfo>();
                FTConfig.InitSecondMapData();
                // Unlike NewGame, the save is prepared before the fade; only opening the UIs waits
                // for the callback.
                SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorIn(() =>
                {
                    SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIGame, new GameScene());
                    SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMiniMap, new MiniMap());
                }, true);
            }
        }

        public void TestFighting(GameObject go)
        {
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319u, 1.0f, false, EAudioType.音效);
            // The tip shows only while both flags are set. The flag is cleared right away, so even
            // if the tip is cancelled, the next press goes straight in.
            if (FTConfig.showFightingTip && FTConfig.setupConfig.showGuide)
            {
                SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(
                    LocalizationService.GetUIText(EUIText.试玩提示),
                    LocalizationService.GetUIText(EUIText.试玩介绍),
                    () => { this.IntoFighting(); },
                    () => { }, ignoreClose: false);
                FTConfig.showFightingTip = false;
            }
            else
            {
                IntoFighting();
            }
        }

        private void IntoFighting()
        {
            // Guards against entering twice, for example from the tip's confirm callback and a
            // second click.
            if (btnTestFightingClicked)
                return;
            btnTestFightingClicked = true;

            SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
            SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorIn(() =>
            {
                FTConfig.runningMode = ERunningMode.正常运行;
                SaveData saveData = FTConfig.ImportSaveEntry("战斗体验");
                sceneProxy.SetSaveData(saveData);
                SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIGame, new GameScene());
                SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMiniMap, new MiniMap());
            }, true);
        }

        public override void Trigger(GameObject obj)
        {
            // Dispatch is by GameObject name; btnPlot and btnNew both start a new game, and any
            // other name, such as the test popups, is ignored here.
            string name = obj.name;
            if (name == "btnPlot")
            {
                NewGame(obj);
                return;
            }
            else if (name == "btnFighting")
            {
                TestFighting(obj);
                return;
            }
            else if (name == "btnNew")
            {
                NewGame(obj);
                return;
            }
            else if (name == "btnContinue")
            {
                LoadFiles(obj);
                return;
            }
            else if (name == "btnSetting")
            {
                SettingGame(obj);
                return;
            }
            else if (name == "btnExit")
            {
                ExitGame(obj);
                return;
            }
        }

        public override void UIHoverOver(GameObject obj)
        {
            UIInteractive interactive = obj.GetComponent<UIInteractive>();
            // Hover moves the selection through the base HandleUIInteractive, so mouse and
            // keyboard share one selection.
            HandleUIInteractive(interactive);
        }

        /// <summary>
        /// Nothing happens on hover out; the scale is reset by EndPickOn when the selection moves.
        /// </summary>
        public override void UIHoverOut(GameObject obj)
        {

        }

        public override void PickOn(GameObject obj)
        {
            // The marker is placed 10 units left of the button, shifted by the grid's offset. For
            // example, a button at (0,-60) in a grid at (100,20) puts the marker at (90,-40). This
            // only holds while the buttons are direct children of btnGrid and the marker shares
            // the grid's parent.
            pitchOn.transform.localPosition = obj.transform.localPosition + btnGrid.transform.localPosition + new Vector3(-10.0f, 0.0f, 0.0f);
            obj.transform.localScale = Vector3.one * btnScaleMax;
        }
        public override void EndPickOn(GameObject obj)
        {
            obj.transform.localScale = Vector3.one * btnScaleMin;
        }
    }
}
