/*
 * Runs a chain of dialog lines in one window. Init builds the history panel and radar, then
 * NewDialog takes a DialogInfo whose dialogId AddDialog looks up. SetPortrait picks the portraits,
 * and the InitDialog coroutine sizes the text box and types the line out. When typing finishes,
 * the box's finishAction either calls NextDialog, which stores the next step in nextAction, or
 * hands control to dialogOption for choices. nextAction is the shared hand-off: a click, the
 * interact key or the auto-play coroutine runs it once and clears it, and ContinueDialog then
 * swaps dialogInfo.dialogId and repeats AddDialog. UIDialogMediator forwards show/hide, new-dialog
 * and radar-refresh notifications to this view.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// One instance can play several chains, because the mediator may call NewDialog again while
    /// the window is open.
    /// </summary>
    public class UIDialog : UIBase
    {
        public UILabel labelHaoGanDu;
        public UITexture textureTarget;
        public UITexture textureSid;
        public UITexture textureTori;
        public UIRadar uiRadar;
        public GameObject dialogContent;
        public GameObject dialogContinue;
        /// <summary>
        /// Party being spoken to, taken from the current player event or from
        /// DialogInfo.targetCharacter; SetPortrait and SetCharacterName compare it against ids 1
        /// and 2 to choose sides.
        /// </summary>
        public int dialogTargetCharacter;
        /// <summary>
        /// Once any DialogInfo in the chain sets it, it stays true (NewDialog never clears it), and
        /// Close then rebinds the camera to the current hero.
        /// </summary>
        public bool bindHeroAtClose;
        /// <summary>
        /// Label used only to measure how tall the wrapped text gets at a given width, for
        /// non-Chinese layouts in InitDialog.
        /// </summary>
        public UILabel hiddenText;


        /// <summary>
        /// Key-hint object found in InitTip; its RB label shows the auto-play state, so it must
        /// exist before SetAutoDialogBtn runs.
        /// </summary>
        private AdapterTip dialogTip;
        /// <summary>
        /// Current dialog; ContinueDialog overwrites dialogId and AddDialog refreshes dialogTable
        /// from it.
        /// </summary>
        private DialogInfo dialogInfo;
        /// <summary>
        /// Pending step run when the player advances. NextDialog sets it; ClickDialog,
        /// SetAutoDialog or AutoDialog run and clear it. NewDialog, ContinueDialog and Close also
        /// clear it.
        /// </summary>
        private System.Action nextAction;
        /// <summary>
        /// True while the history panel is open; it blocks the big radar, auto-play and option
        /// navigation.
        /// </summary>
        private bool showLog = false;
        /// <summary>
        /// Filled by AddRewardItems across the whole chain and handed to the bag manager on Close.
        /// A non-empty list also makes WaitClose wait for the dialog movie.
        /// </summary>
        private List<ItemData> rewardItems = new List<ItemData>();
        /// <summary>
        /// Only the first InitDialog of this window waits 0.5 s before typing.
        /// </summary>
        private bool firstDialog = true;
        public UIDialogOption dialogOption;

        public Transform characterNameLeft;
        public Transform characterNameRight;

        /// <summary>
        /// Either a PortraitBox (Chinese) or a PortraitText (other languages), taken from the
        /// monologue or dialogue root; reassigned on every InitDialog.
        /// </summary>
        private WordBase dialogBox;
        private Transform logParent;
        private UIDescribe logDescribe;

        /// <summary>
        /// When positive, Close opens UIRole with this value.
        /// </summary>
        public int openPlayerId = 0;
        
        private GameObject monologueGo;
        private GameObject dialogueGo;
        /// <summary>
        /// Next row id computed by NextDialog and consumed by ContinueDialog; 0 means the chain
        /// does not continue.
        /// </summary>
        private uint nextDialogId = 0;

        /// <summary>
        /// Frames the stick or cross has been held since the last option move.
        /// </summary>
        private float switchItemCount = 0;
        /// <summary>
        /// Held frames needed before the next move; starting at 0 makes the first move happen on
        /// the first held frame.
        /// </summary>
        private int switchItemThreashold = 0;
        /// <summary>
        /// Repeat multiplier that drops by JoystickCrossSpeedReduce after each move, down to
        /// JoystickCrossSpeedMin, so a held stick scrolls faster; it resets to 1 on release.
        /// </summary>
        private float JoystickCrossSpeedUp = 1f;
        private float JoystickCrossSpeedReduce = 0.2f;
        private float JoystickCrossSpeedMin = 0.2f;
        /// <summary>
        /// Dialog ids whose movie already played in this window, so HandleDialogMovie plays each
        /// one at most once.
        /// </summary>
        private HashSet<uint> dialogMovieSet = new HashSet<uint>();

        /// <summary>
        /// Half the extra background height of an enlarged non-Chinese box; it shifts the
        /// background parent and, doubled, the speaker name.
        /// </summary>
        private float dialogBgPosOffsetY = 0;

        /// <summary>
        /// The history text is built from save data on first open; after that InitDialog appends
        /// each new line directly.
        /// </summary>
        private bool logLoaded;

        /// <summary>
        /// Overwritten by each AddRewardItems call, so the last caller decides whether Close shows
        /// a reward box.
        /// </summary>
        private bool showRewardBox = false;

        /// <summary>
        /// data[0] must be a DialogInfo. The log panel and mediator are created before base.Init,
        /// and the radar before the first dialog. Both layout roots start hidden so that InitDialog
        /// can enable only the one that matches the dialog type.
        /// </summary>
        public override void Init(params object[] data)
        {
            monologueGo = FTHelper.FindChildNode(dialogContent, "content/monologue").gameObject;
            dialogueGo = FTHelper.FindChildNode(dialogContent, "content/dialogue").gameObject;
            monologueGo.SetActive(false);
            dialogueGo.SetActive(false);
            logParent = FTHelper.FindChildNode(gameObject, "聊天框").transform;
            logDescribe = CreateDescribe(logParent, 1015, 800, 600, 0, false, true, EDescribeBgStyle.角, this, true, 60);
            logDescribe.SetInfo(LocalizationService.GetUIText(EUIText.历史记录), "");
            useAlpha = false;
            hasOpenSound = false;
            CurMediator = new UIDialogMediator("UIDialogMediator", this);
            base.Init(data);
            AudioSystem.Get().PlayClipByVolumePercent(303u, 1f, false, EAudioType.音效, 0f);
            InitRadar();
            NewDialog((DialogInfo)data[0]);
            labelHaoGanDu.gameObject.SetActive(false);
            // Clicking the history panel's mask toggles the panel closed again through DisplayLog.
            RegisterClick(logDescribe.mask, "DisplayLog"); 
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            // Vector3 is a value type, so the scale is read, replaced and assigned back for the
            // change to take effect.
            var localScale = uiRadar.smallRadarTrans.localScale;
            localScale = Vector3.one;
            uiRadar.smallRadarTrans.localScale = localScale;
        }

        protected override void InitTip()
        {
            // Must run before base.InitTip and SetAutoDialogBtn, which read dialogTip.tipGo.
            dialogTip = FTHelper.FindChildNodeComponent<AdapterTip>(gameObject, "对话/对话内容/按键提示");
            Transform mask = FTHelper.FindChildNode(gameObject, "mask");
            RegisterClick(mask.gameObject, "ClickDialog");
            base.InitTip();
            SetAutoDialogBtn();
            // On mobile there is no key input in Update, so the Y and Alt hint icons become tap
            // targets for Close and for toggling auto-play.
            if (FTConfig.MobileMode)
            {
                Transform trans = FTHelper.FindChildNode(dialogTip.tipGo, "Y");
                RegisterClick(trans.gameObject, "Close");
                trans = FTHelper.FindChildNode(dialogTip.tipGo, "Alt");
                RegisterClick(trans.gameObject, "ClickSetAutoDialog");
            }
        }

        private void InitRadar()
        {
            // With no hero present, all radar wiring is skipped.
            if(!PlayerService.Instance.Hero)
            {
                return;
            }
            uiRadar.Init();
            RegisterClick(uiRadar.smallRadar.gameObject, "DisplayRadar");
            RegisterMouseHover(uiRadar.smallRadar.gameObject);
            Transform mask = FTHelper.FindChildNode(uiRadar.bigRadarTrans.gameObject, "mask");
            RegisterClick(mask.gameObject, "DisplayRadar");
        }

        /// <summary>
        /// Keyboard and gamepad only; mobile relies on the registered clicks. The checks run in
        /// priority order: log panel, then big radar, then dialog advance and options. Only one of
        /// these three layers reacts to OK or cancel in a frame.
        /// </summary>
        private void Update()
        {
            if (TimerService.IsPause || FTConfig.MobileMode || !MapMgr.MapIsValid)
            {
                return;
            }
            base.InputKey();
            if (InputService.CheckRBTabDown())
            {
                SetAutoDialog();
            }

            // A positive wheel value opens the log but never closes it.
            if (KBMouseInput.GetMouseScroll() > 0)
            {
                if (!showLog)
                {
                    DisplayLog();
                }
            }
            if (InputService.CheckUIHandleXMouseRightDown())
            {
                DisplayLog();
            }
            if (InputService.CheckUIHandleYKeybordRDown())
            {
                DisplayRadar();
            }
            // While the log is open the right stick scrolls it, and OK or cancel on a controller
            // closes it.
            if (showLog)
            {
                var v = HandleInput.GetRightStickV();
                if (v != 0)
                {
                    logDescribe.Scroll(FTConfig.RightStickScroll * v * 0.3f);
                }
                if (FTConfig.handlerActive && (InputService.CheckHandleKBOK() || InputService.CheckHandleKBCancel()))
                {
                    DisplayLog();
                }
            }
            else if(uiRadar.showFlag)
            {                
                if (FTConfig.handlerActive && (InputService.CheckHandleKBOK() || InputService.CheckHandleKBCancel()))
                {
                    DisplayRadar();
                }
            }
            else
            {
                // The interact key advances or skips the text unless a dialog movie is running,
                // and it always asks the option list to act on its current choice.
                if (InputService.GetKeyMapInputDown(EKeyMapFunction.交互) && !UIService.Instance.IsGlobalOpened())
                {
                    if (!GameFacade.GetEventMgr().IsDialogMovieRun)
                    {
                        ClickDialog();
                    }
                    dialogOption.OptionAction();
                }
                if (InputService.CheckUICancel())
                {
                    // Cancel moves the cursor to the default close option when one is set and in
                    // range. The second argument is true only if the cursor actually changes.
                    int defaultDloseOptionIndex = dialogOption.defaultDloseOptionIndex;
                    if (defaultDloseOptionIndex != -1 && defaultDloseOptionIndex < dialogOption.optionList.Count)
                    {
                        dialogOption.SetCurrentOption(defaultDloseOptionIndex, defaultDloseOptionIndex != dialogOption.currentOptionIndex); 
                    }
                }

                // Hold-to-repeat. With GetJoystickCrossCount returning 10, the first move happens
                // at once. The following moves need 24 frames (multiplier 0.8), then 18, 12, and
                // from then on 6, because the threshold is round(count × 3 × multiplier).
                if (dialogOption.optionList.Count > 0)
                {
                    var vertical = InputService.GetMoveV();
                    var cross = HandleInput.GetCrossY();
                    if (System.Math.Abs(vertical) > FTConfig.JoystickThreashold)
                    {
                        switchItemCount++;
                    }
                    else if (System.Math.Abs(cross) > FTConfig.CrossThreashold)
                    {
                        switchItemCount++;
                    }
                    else
                    {
                        switchItemCount = 0;
                        switchItemThreashold = 0;
                        JoystickCrossSpeedUp = 1f;
                    }
                    if (switchItemCount > switchItemThreashold)
                    {
                        float minVel = 3f;

                        // A negative (down) input goes to the next option, a positive one to the
                        // previous.
                        if (vertical < 0 || cross < 0)
                        {
                            dialogOption.NextOption();
                        }
                        else if (vertical > 0 || cross > 0)
                        {
                            dialogOption.LastOption();
                        }
                        if (JoystickCrossSpeedUp > JoystickCrossSpeedMin)
                        {
                            JoystickCrossSpeedUp -= JoystickCrossSpeedReduce;
                        }
                        // The subtraction can step past the minimum, so the multiplier is pinned
                        // back to JoystickCrossSpeedMin.
                        if (JoystickCrossSpeedUp < JoystickCrossSpeedMin)
                        {
                            JoystickCrossSpeedUp = JoystickCrossSpeedMin;
                        }
                        switchItemThreashold = Mathf.RoundToInt(FTConfig.GetJoystickCrossCount() * minVel * JoystickCrossSpeedUp);
                        switchItemCount = 0;
                    }
                }

            }
        }

        /// <summary>
        /// Hides by scaling to zero instead of deactivating, so Update and running coroutines keep
        /// going. The info UI is shown exactly while the dialog is hidden.
        /// </summary>
        public void DisplayDialog(bool flag)
        {
            if (flag)
            {
                transform.localScale = Vector3.one;
                SetContinuePos();
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
            DisplayInfoUI(!flag);
        }

        private void SetContinuePos()
        {
            // Puts the continue marker a little to the right of the last typed character.
            dialogContinue.transform.position = dialogBox.GetLastWordPos() + new Vector3(0.08f, 0, 0);
        }

        public void ClickDialog()
        {
            // Right mouse clicks (NGUI touch id -2) are ignored here because Update uses the right
            // button for the history panel.
            if (UICamera.currentTouchID == -2)
            {
                return;
            }
            // If a continue step is pending it runs once and plays the click sound. Otherwise a
            // click while typing makes the box skip ahead.
            if (nextAction != null)
            {
                nextAction();
                nextAction = null;
                AudioSystem.Get().PlayClipByVolumePercent(318u, 1f, false, EAudioType.音效, 0f);
            }
            else if (dialogBox != null)
            {
                dialogBox.SkipDialog();
            }
        }

        public void SetAutoDialog()
        {
            var systemSave = SaveService.SystemSave;
            // The setting lives in the system save, so the toggle persists beyond this window.
            systemSave.autoDialog = !systemSave.autoDialog;
            SetAutoDialogBtn();
            // Turning auto-play on while a step is pending advances at once instead of waiting for
            // AutoDialog.
            if (systemSave.autoDialog && nextAction != null)
            {
                nextAction();
                nextAction = null;
            }
        }

        public void ClickSetAutoDialog(GameObject obj)
        {
            AnimaButton(obj, () => {
                SetAutoDialog();
            });
        }

        private void CheckAutoDialog(bool hasDelay)
        {
            StartCoroutine(AutoDialog(hasDelay));
        }

        /// <summary>
        /// With hasDelay it waits one second first. It advances only if a step is still pending,
        /// auto-play is still on, and neither the log nor the big radar is open; opening either one
        /// pauses auto-play until it closes.
        /// </summary>
        private IEnumerator AutoDialog(bool hasDelay)
        {
            if (hasDelay)
            {
                yield return new WaitForSeconds(1f);
            }
            if (nextAction != null && SaveService.SystemSave.autoDialog && !showLog && !uiRadar.showFlag)
            {
                nextAction();
                nextAction = null;
            }
        }

        private void SetAutoDialogBtn()
        {
            var text = LocalizationService.GetUIText(SaveService.SystemSave.autoDialog ? EUIText.自动播放中 : EUIText.点击自动播放);
            FTHelper.FindChildNodeComponent<UILabel>(dialogTip.tipGo, "RB/label").text = FTConfig.MobileMode ? FTHelper.BoldText(text) : text;
        }

        /// <summary>
        /// Refused while the big radar is open. It toggles the panel and its mask.
        /// </summary>
        public void DisplayLog()
        {
            if (uiRadar.showFlag)
            {
                return;
            }
            showLog = !showLog;
            logParent.gameObject.SetActive(showLog);
            var mask = FTHelper.FindChildNode(logParent.gameObject, "mask").gameObject;
            mask.SetActive(false);
            if (showLog)
            {
                mask.SetActive(true);
                if(!logLoaded)
                {
                    // First open rebuilds the whole history from the saved log. Each entry becomes
                    // the speaker's name line (when the character id is positive and has a name)
                    // plus the trimmed text and a blank line. Rows that have no table entry or no
                    // text are skipped.
                    var content = "";
                    foreach(var dialog in sceneProxy.saveData.dialogLogList)
                    {
                        if(dialog.characterId > 0)
                        {
                            var speekerName = GetCharacterName((int)dialog.characterId);
                            if(!string.IsNullOrEmpty(speekerName))
                            {
                                content += speekerName + "\r\n";
                            }
                        }
                        var dialogTable = TableService.GetDialogTable((uint)dialog.dialogId);
                        if(dialogTable != null)
                        {
                            var dialogText = LocalizationService.GetDialogText(dialogTable);
                            if(!string.IsNullOrEmpty(dialogText))
                            {
                                content += dialogText.Trim() + "\r\n\r\n";
                            }
                        }
                    }
                    if(!string.IsNullOrEmpty(content))
                    {
                        logDescribe.AddInfo(content);
                    }
                    logLoaded = true;
                }
                logDescribe.Reposition();
                logDescribe.scrollBar.value = 1;
            }
            else 
            {
                // Closing the log resumes auto-play with no delay.
                CheckAutoDialog(false);
            }
        }

        /// <summary>
        /// Refused while the log is open. ShowBigRadar toggles the big radar; if it ends up hidden,
        /// auto-play resumes.
        /// </summary>
        protected void DisplayRadar()
        {
            if (showLog)
            {
                return;
            }
            uiRadar.ShowBigRadar();
            if(!uiRadar.showFlag)
            {
                CheckAutoDialog(false);
            }
        }

        public void AddRewardItems(List<ItemData> itemDatas, bool showRewardBox)
        {
            this.showRewardBox = showRewardBox;
            // Items accumulate across calls; nothing is granted until Close.
            rewardItems.AddRange(itemDatas);
        }

        /// <summary>
        /// There are three slots: textureSid for the player side (id 1 or leftCharacter),
        /// textureTori for id 2 unless talking to a time soul, and textureTarget for the other
        /// party. Textures are loaded for every known key, but only the speaker's slot stays
        /// active, in white at depth 2, after all three are dimmed and hidden. A null table (as
        /// after a movie starts) has no speaker, so every slot ends hidden.
        /// </summary>
        public void SetPortrait(DialogTable dialogTable)
        {
            var characterId = dialogTable != null ? (int)dialogTable.characterId : 0;
            uint characterExpression = (uint)(dialogTable != null ? dialogTable.characterExpression : 0);
            UITexture portraitTexture = null;
            if (characterId > 0)
            {
                EPlayerId currentShiLingId = sceneProxy.saveData.currentShiLingId;
                string sidKey = "希德";
                string toriKey = currentShiLingId.ToString() ?? "";
                string targetKey = toriKey;
                string oppositeKey = "";
                // The opposite key comes only from a real character, not from a map object, door
                // or resource. When the current ShiLing is 浮叶, the key is that id's name instead.
                if (dialogTargetCharacter != 0 && !FTHelper.IsMapObject(dialogTargetCharacter) && !FTHelper.IsDoor(dialogTargetCharacter) && !FTHelper.IsResource(dialogTargetCharacter))
                {
                    oppositeKey = FTHelper.GetPortraitName(dialogTargetCharacter);
                    if (currentShiLingId == EPlayerId.浮叶)
                    {
                        oppositeKey = currentShiLingId.ToString() ?? "";
                    }
                }
                // 红莲 keys get a 过审 or 不过审 suffix chosen by FTConfig.setupConfig.forAudit; the
                // target key takes it only when the target is id 2.
                if (currentShiLingId == EPlayerId.红莲)
                {
                    var auditText = FTConfig.setupConfig.forAudit ? "过审" : "不过审";
                    targetKey += auditText;
                    if (dialogTargetCharacter == 2)
                    {
                        oppositeKey += auditText;
                    }
                }
                var portraitName = FTHelper.GetPortraitName(characterId);
                var auditFlag = false;
                // A non-zero leftCharacter is checked before the fixed ids, so that speaker goes
                // into the Sid slot even when the speaker is 2.
                if (dialogInfo.leftCharacter != 0 && characterId == dialogInfo.leftCharacter)
                {
                    SetExpressPortraitName(characterId, characterExpression, auditFlag, currentShiLingId, ref portraitName);
                    portraitTexture = textureSid;
                    sidKey = portraitName;
                }
                else if (characterId == 2)
                {
                    // For 红莲 the audit suffix is added, and when forAudit is true auditFlag also
                    // suppresses the expression suffix. Other ShiLings swap 红莲 in the name for
                    // their own key.
                    if (currentShiLingId == EPlayerId.红莲)
                    {
                        auditFlag = FTConfig.setupConfig.forAudit;
                        portraitName += auditFlag ? "过审" : "不过审";
                    }
                    else
                    {
                        portraitName = portraitName.Replace("红莲", targetKey);
                    }
                    SetExpressPortraitName(characterId, characterExpression, auditFlag, currentShiLingId, ref portraitName);
                    {
                        // When the target is a time soul, id 2 is drawn in the target slot rather
                        // than the companion slot.
                        if (FTHelper.IsTimeSoul(dialogTargetCharacter))
                        {
                            portraitTexture = textureTarget;
                            oppositeKey = portraitName;
                        }
                        else
                        {
                            portraitTexture = textureTori;
                            targetKey = portraitName;
                        }
                    }
                }
                else if (characterId == 1)
                {
                    SetExpressPortraitName(characterId, characterExpression, auditFlag, currentShiLingId, ref portraitName);
                    portraitTexture = textureSid;
                    sidKey = portraitName;
                }
                else
                {
                    SetExpressPortraitName(characterId, characterExpression, auditFlag, currentShiLingId, ref portraitName);
                    portraitTexture = textureTarget;
                    oppositeKey = portraitName;
                }
                // An empty or "None" key loads nothing, so that slot keeps its previous texture;
                // the Sid slot is always reloaded.
                if (!string.IsNullOrEmpty(oppositeKey) && oppositeKey != "None")
                {
                    textureTarget.mainTexture = TextureService.Instance.LoadTextureAbsolute("Texture\\立绘表情\\" + oppositeKey + ".png");
                }
                textureSid.mainTexture = TextureService.Instance.LoadTextureAbsolute("Texture\\立绘表情\\" + sidKey + ".png");
                if (!string.IsNullOrEmpty(targetKey) && targetKey != "None")
                {
                    textureTori.mainTexture = TextureService.Instance.LoadTextureAbsolute("Texture\\立绘表情\\" + targetKey + ".png");
                }
            }
            textureSid.depth = 1;
            textureTori.depth = 0;
            textureTarget.depth = 0;
            if (portraitTexture != null)
            {
                portraitTexture.depth = 2;
            }
            var uiDisableColor = FTConfig.uiDisableColor;
            textureSid.color = uiDisableColor;
            textureTori.color = uiDisableColor;
            textureTarget.color = uiDisableColor;
            if (portraitTexture != null)
            {
                portraitTexture.color = Color.white;
            }
            textureSid.gameObject.SetActive(false);
            textureTori.gameObject.SetActive(false);
            textureTarget.gameObject.SetActive(false);
            if (portraitTexture != null)
            {
                var screenSize = FTHelper.GetScreenSize();
                // A screen size of (1920, 1200) gives 18240 < 19200, so the portrait is raised by
                // 100. (1920, 1080) gives 18240 > 17280, so the offset is 0.
                float offsetY = screenSize.x * 9.5f < screenSize.y * 16? 100: 0;
                portraitTexture.transform.localPosition = new Vector3(0, offsetY, 0);
                portraitTexture.gameObject.SetActive(true);
            }
        }

        void SetExpressPortraitName(int characterId, uint characterExpression, bool auditFlag, EPlayerId currentShiLingId, ref string portraitName)
        {
            // The expression number is appended only when it is non-zero, auditFlag is off, the
            // build is not a demo and expressions are not disabled in setup.
            if (characterExpression > 0 && !auditFlag && !FTConfig.IsDemo && !FTConfig.setupConfig.forbiddenPortraitExpress)
            {
                if (characterId == 2 && currentShiLingId == EPlayerId.浮叶)
                {
                    // For id 2 under 浮叶 only the last two digits count: expression 305 appends
                    // "5".
                    characterExpression = characterExpression % 100;
                }
                portraitName += characterExpression.ToString();
            }
        }

        public void NewDialog(DialogInfo _dialogInfo)
        {
            // Drops any pending step and old options so that input during the switch cannot act on
            // the previous dialog.
            nextAction = null;
            dialogOption.ResetOption();
            dialogInfo = _dialogInfo;
            if (!bindHeroAtClose)
            {
                if(dialogInfo.bindHeroAtClose)
                {
                    bindHeroAtClose = true;
                }
            }
            // A ShiLing counts only if the current id is not 凯亚斯 and PlayerService has one.
            bool shiLingAvailable = sceneProxy.saveData.currentShiLingId != EPlayerId.凯亚斯;
            if(shiLingAvailable && PlayerService.Instance.ShiLing == null)
            {
                shiLingAvailable = false;
            }
            // The target comes from the current player event when a ShiLing is present. A non-zero
            // DialogInfo.targetCharacter overrides it; otherwise the previous value stays.
            if(shiLingAvailable && PlayerEventListener.HasCurrentEvent())
            {
                dialogTargetCharacter = PlayerEventListener.GetCurrentEvent().pe.characterId;
            }
            if(dialogInfo.targetCharacter != 0)
            {
                dialogTargetCharacter = dialogInfo.targetCharacter;
            }
            // The companion slot is hidden when there is no ShiLing or when the target itself is
            // id 2.
            if (!shiLingAvailable || dialogTargetCharacter == 2)
            {
                textureTori.gameObject.SetActive(false);
            }

            AddDialog();
            // One-time tip for this dialog id, guarded by a flag in OpenData so it shows once.
            if(dialogInfo.dialogId == 104061 && !sceneProxy.OpenData.endingTipDisplayed)
            {
                sceneProxy.OpenData.endingTipDisplayed = true;
                UIService.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作提示), LocalizationService.GetUIText(EUIText.选择结局));
            }

            LogOutService.Instance.LogInfo("对话：" + dialogInfo.dialogId, LogType.Log);
        }

        public void AddDialog()
        {
            // The id must exist in the table, because dialogTable is used below without a check.
            // It is stored on dialogInfo for InitDialog, NextDialog and HandleDialogMovie.
            var dialogTable = TableService.GetDialogTable(dialogInfo.dialogId);
            dialogInfo.dialogTable = dialogTable;

            if(dialogTable.characterId > 0)
            {
                sceneProxy.CheckAndOpenIllustration((int)dialogTable.characterId);
            }

            SetPortrait(dialogTable);
            // Typing runs as a coroutine while the voice line named by dubName starts at the same
            // time.
            StartCoroutine(InitDialog());

            GameFacade.GetDialogueMgr().PlayDialog(dialogTable.dubName);
        }

        private void CheckDialogMission(uint dialogId)
        {
            GameFacade.GetTrackMgr().CheckMission(EMissionCondition.NPC对话, new object[] { EDialogType.对话, dialogId });
        }

        public string SetCharacterName(int characterId)
        {
            var speekerName = GetCharacterName(characterId);
            Transform characterNameParent = characterNameRight;
            // The name goes on the left for id 1, for id 2 when 2 is not the target, and for a
            // non-zero leftCharacter; everything else goes on the right.
            if (characterId == 1 || (characterId == 2 && dialogTargetCharacter != characterId || (dialogInfo.leftCharacter != 0 && characterId == dialogInfo.leftCharacter)))
            {
                characterNameParent = characterNameLeft;
            }            
            FTHelper.FindChildNodeComponent<UILabel>(characterNameParent.gameObject,"label").text = FTHelper.BoldText(speekerName);
            characterNameParent.gameObject.SetActive(true);

            var charLocalPos = characterNameParent.transform.localPosition;
            // Follows the enlarged background: a dialogBgPosOffsetY of 100 puts the name at y 200.
            charLocalPos.y = dialogBgPosOffsetY * 2;
            characterNameParent.transform.localPosition = charLocalPos;

            return speekerName;
        }

        private string GetCharacterName(int characterId)
        {
            // Returns null when the id has no character row; SetCharacterName still shows it,
            // bolded.
            string speekerName = null;
            var characterTable = TableService.GetCharacterTable((uint)characterId);
            if (characterTable != null)
            {
                speekerName = LocalizationService.GetCharacterName(characterTable);
                // During 第一章, character 102 is shown with the 少女 UI text instead of the table
                // name.
                if(characterTable.id == 102 && sceneProxy.CurrentChapter == EChapter.第一章)
                {
                    speekerName = LocalizationService.GetUIText(EUIText.少女);
                }
            }
            return speekerName;
        }

        private IEnumerator InitDialog()
        {
            dialogueGo.SetActive(false);
            monologueGo.SetActive(false);
            var dialogTable = dialogInfo.dialogTable;
            var characterId = (int)dialogTable.characterId;
            string speekerName = null;

            var dialogText = LocalizationService.GetDialogText(dialogTable);
            var isChinese = SaveService.IsChinese;

            characterNameLeft.gameObject.SetActive(false);
            characterNameRight.gameObject.SetActive(false);
            UITexture bgTexture;
            // dialogType 1 uses the monologue layout, and anything else uses the dialogue layout.
            if (dialogTable.dialogType == 1)
            {
                monologueGo.SetActive(true);
                if (isChinese)
                {
                    dialogBox = FTHelper.FindChildNodeComponent<PortraitBox>(monologueGo, "Box");
                }
                else
                {
                    dialogBox = FTHelper.FindChildNodeComponent<PortraitText>(monologueGo, "Text");
                }
                bgTexture = FTHelper.FindChildNodeComponent<UITexture>(monologueGo, "bg");
            }
            else
            {
                dialogueGo.SetActive(true);
                if (isChinese)
                {
                    dialogBox = FTHelper.FindChildNodeComponent<PortraitBox>(dialogueGo, "Box");
                }
                else
                {
                    dialogBox = FTHelper.FindChildNodeComponent<PortraitText>(dialogueGo, "Text");
                }
                bgTexture = FTHelper.FindChildNodeComponent<UITexture>(dialogueGo, "bg");
            }

            if(string.IsNullOrEmpty(dialogText))
            {
                // A missing translation shows a fixed placeholder instead of an empty box.
                dialogText = "无内容";
            }

            // Chinese keeps the fixed minimum height. Other languages measure the wrapped text in
            // hiddenText and grow both width and height by the square root of its line ratio, so
            // the box keeps its shape. For a dialogue line measuring 540: factor 2, height 400,
            // offset 100, heightSub 67.5, width 1720, widthSub 430, and the label moves to (-860,
            // 132.5).
            var minHeight = dialogTable.dialogType == 1 ? 240 : 200;
            var oneLineHeight = 135;
            var heightOffset = minHeight - oneLineHeight;
            if (isChinese)
            {
                if(bgTexture.height != minHeight)
                {
                    bgTexture.height = minHeight;
                }
            }
            else
            {
                var maxWidth = dialogTable.dialogType == 1 ? 750 : 860;
                var labelPos = dialogTable.dialogType == 1 ? new Vector3(-400, 65, 0) : new Vector3(-430, 65, 0);
                hiddenText.width = maxWidth;
                hiddenText.text = dialogText;
                var calchight = hiddenText.height;
                var autoHeight = calchight + heightOffset;
                var finalHeight = minHeight;
                var finalWidth = maxWidth;
                var heightSub = 0f;
                dialogBgPosOffsetY = 0;
                var widthSub = 0f;
                if (autoHeight > minHeight)
                {
                    var scaleFactor = Mathf.Sqrt(calchight * 1f / oneLineHeight);
                    finalHeight = (int)Mathf.Ceil(minHeight * scaleFactor);
                    dialogBgPosOffsetY = (finalHeight - minHeight) * 0.5f;
                    heightSub = (Mathf.Ceil(oneLineHeight * scaleFactor) - oneLineHeight) * 0.5f;
                    finalWidth = (int)Mathf.Ceil(maxWidth * scaleFactor);
                    widthSub = (finalWidth - maxWidth) * 0.5f;
                }
                // The background parent and label are moved only when the height changes. The
                // PortraitText cast holds because non-Chinese always picked PortraitText above.
                if(bgTexture.height != finalHeight)
                {
                    bgTexture.height = finalHeight;                    
                    bgTexture.transform.parent.localPosition = new Vector3(0, dialogBgPosOffsetY, 0);
                    var uiLabel = ((PortraitText)dialogBox).uiLabel;
                    uiLabel.width = finalWidth;
                    uiLabel.transform.localPosition = labelPos + new Vector3(-widthSub, heightSub, 0);
                }                
            }
            // Only dialogue rows (type 0) show a speaker name, so monologue lines also log no
            // name.
            if (dialogTable.dialogType == 0)
            {
                speekerName = SetCharacterName(characterId);
            }

            if (firstDialog)
            {
                yield return new WaitForSeconds(0.5f);
                firstDialog = false;
            }

            dialogBox.ClearWords();
            // English shows text instantly; other languages use an interval of 0.045.
            var wordInterval = 0.045f;
            if(SaveService.Language == ELanguageName.英语)
            {
                wordInterval = 0;
            }
            dialogBox.wordInterval = wordInterval;
            // Options load before typing so that finishAction can check allOptionList.
            dialogOption.dialogInfo = dialogInfo;
            dialogOption.LoadOption();
            // On finish the line is saved. With no options the chain moves on through NextDialog.
            // Otherwise the mission check runs, 性格教程 movies play, and the choices are shown.
            dialogBox.finishAction = () => {
                sceneProxy.SaveDialog(dialogTable.id);
                if (dialogOption.allOptionList.Count == 0)
                {
                    NextDialog();
                }
                else
                {
                    CheckDialogMission(dialogTable.id);
                    if (!string.IsNullOrEmpty(dialogTable.movie) && dialogTable.movie.Contains("性格教程"))
                    {
                        HandleDialogMovie(dialogTable);
                    }
                    dialogOption.InitOption();
                }
            };
            dialogBox.Show(dialogText, 0);
            if (characterId > 0)
            {
                RoleCharacter speeker = GameFacade.GetMapMgr().FoundRole(characterId);
                if (speeker)
                {
                    // Expects "expression,mode": mode 1 shows it now, mode 2 adds it to
                    // finishAction to show after typing, and other modes show nothing. Any other
                    // shape shows the talking expression. Non-numeric parts make int.Parse throw.
                    var expresses = dialogTable.smallExpression.Split(',');
                    if(expresses.Length == 2)
                    {
                        var characterExpress = (ECharacterExpress)int.Parse(expresses[0]);
                        switch(int.Parse(expresses[1]))
                        {
                            case 1:
                                speeker.ShowExpress(characterExpress);
                                break;
                            case 2:
                                dialogBox.finishAction += () => {
                                    speeker.ShowExpress(characterExpress);
                                };
                                break;
                        }
                    }
                    else
                    {
                        speeker.ShowTalkingExpress();
                    }                    
                }
            }
            // Every line is saved to the log. The panel only gets it once loaded, since the first
            // open reads the whole saved list and would otherwise show it twice.
            sceneProxy.saveData.AddDialogLog(characterId, dialogTable.id);
            if (logLoaded)
            {
                if(!string.IsNullOrEmpty(speekerName))
                {
                    logDescribe.AddInfo(speekerName + "\r\n");
                }
                logDescribe.AddInfo(dialogText.Trim() + "\r\n\r\n");
            }
        }

        /// <summary>
        /// nextOperationType: -1 plays the movie, checks the mission and closes; -2 plays the
        /// movie, closes and starts 射击小游戏; 0 continues to the next row; other positive values are
        /// the next id. For -1 and -2 there is no marker and no auto-play, so the player must
        /// click.
        /// </summary>
        public void NextDialog()
        {
            nextDialogId = 0;
            var dialogTable = dialogInfo.dialogTable;
            var nextType = dialogTable.nextOperationType;
            // Id-specific overrides: 100322 redirects to 900263 in the demo, 900270 switches to
            // the 试玩 chapter and reloads tracking, and 104601 redirects to 104603 unless mission
            // group 9001 is done.
            if (dialogTable.id == 100322)
            {
                if(FTConfig.IsDemo)
                {
                    nextType = 900263;
                }
            }
            else if(dialogTable.id == 900270)
            {
                sceneProxy.CurrentChapter = EChapter.试玩;
                GameFacade.GetTrackMgr().CloseAllBranch();
                GameFacade.GetTrackMgr().LoadNewChapter();
            }
            else if(dialogTable.id == 104601 && !GameFacade.GetTrackMgr().trackMission.CheckMissionGroupDone(9001))
            {
                nextType = 104603;
            }
            switch (nextType)
            {
                case -1:
                    nextAction = () =>
                    {
                        HandleDialogMovie(dialogTable);
                        CheckDialogMission(dialogTable.id);
                        StartCoroutine(WaitClose(dialogTable.id));
                    };
                    break;
                case -2:
                    nextAction = () =>
                    {
                        HandleDialogMovie(dialogTable);
                        Close();
                        GameFacade.GetEventMgr().PlayMovie("事件/射击小游戏");
                    };
                    break;
                case 0:
                    // Looks up the row at id+1 and index+1: id 100500 with index 7 asks for 100501
                    // with index 8.
                    var table = TableService.Instance.GetDialogTableByIndex(dialogTable.id + 1, dialogTable.index + 1);
                    nextDialogId = table.id;
                    break;
                default:
                    nextDialogId = (uint)nextType;
                    break;
            }
            // Shows the marker, stores the continue step and tries auto-play after a one-second
            // delay.
            if (nextDialogId > 0)
            {
                SetContinuePos();
                dialogContinue.SetActive(true);
                nextAction = () =>
                {
                    HandleDialogMovie(dialogTable);
                    CheckDialogMission(dialogTable.id);
                    StartCoroutine(ContinueDialog());                    
                };
                CheckAutoDialog(true);
            }            
        }

        /// <summary>
        /// With rewards pending it polls every 0.1 s until the dialog movie ends. It closes only if
        /// the window is still on the same dialog, so a chain started meanwhile stays open.
        /// </summary>
        IEnumerator WaitClose(uint dialogId)
        {
            //动画没放完不能关闭UI
            if (rewardItems.Count > 0)
            {
                while (GameFacade.GetEventMgr().IsDialogMovieRun)
                {
                    yield return new WaitForSeconds(0.1f);
                }
            }
            if (dialogId == dialogInfo.dialogTable.id)
            {
                Close();
            }
            // After this demo dialog, the game-over screen opens half a second later.
            if(FTConfig.IsDemo && dialogId == 900296)
            {
                TimerService.Instance.RunDeday(0.5f, () => {
                    var gameOverInfo = new GameOverInfo("", LocalizationService.GetUIText(EUIText.试玩结束), 1f, true);
                    UIService.Instance.OpenUI(UIName.UIGameOver, gameOverInfo);
                });
            }
        }

        /// <summary>
        /// Ends the current dialog from outside: plays its movie, if any, then closes through
        /// WaitClose.
        /// </summary>
        public void FinishDialog()
        {
            HandleDialogMovie(null);
            StartCoroutine(WaitClose(dialogInfo.dialogTable.id));
        }

        public void HandleDialogMovie(DialogTable dialogTable = null)
        {
            // A null table means the current one. Each dialog id plays its movie at most once per
            // window.
            if(dialogTable == null)
            {
                dialogTable = dialogInfo.dialogTable;
            }
            if (!string.IsNullOrEmpty(dialogTable.movie))
            {
                if (dialogMovieSet.Contains(dialogTable.id))
                {
                    return;
                }
                dialogMovieSet.Add(dialogTable.id);

                string movieName = null;
                if (dialogTable.movie.Contains("|"))
                {
                    // Entries separated by '|' give a random pick; Random.Range with ints excludes
                    // the maximum, so "a|b|c" picks index 0, 1 or 2.
                    var movies = dialogTable.movie.Split('|');
                    var index = Random.Range(0, movies.Length);
                    movieName = movies[index];
                }
                else
                {
                    movieName = dialogTable.movie;
                }
                if (!string.IsNullOrEmpty(movieName))
                {
                    // Marks the movie as running, which Update and WaitClose check, and clears the
                    // portraits while it plays.
                    GameFacade.GetEventMgr().IsDialogMovieRun = true;
                    GameFacade.GetEventMgr().PlayMovie(movieName);
                    SetPortrait(null);
                }
            }
        }

        IEnumerator ContinueDialog()
        {
            // Waits frame by frame until no movie runs, then loads nextDialogId into the same
            // window.
            while (FTConfig.IsMovieRunning)
            {
                yield return null;
            }
            nextAction = null;
            dialogContinue.SetActive(false);
            dialogInfo.dialogId = nextDialogId;
            AddDialog();
        }

        public override void Close(GameObject go = null)
        {
            // With the log open, the first close only closes the log.
            if(showLog)
            {
                DisplayLog();
                return;
            }
            // When another function UI is open, hideInfoUI is turned off before base.Close.
            if(UIService.Instance.HasOtherFuntionUIOpened(_UIName))
            {
                hideInfoUI = false;
            }
            base.Close(go);
            nextAction = null; 
            if (bindHeroAtClose)
            {
                GameFacade.GetCameraMgr().SetBind((int)sceneProxy.saveData.currentHeroId);
            }
            FTConfig.chatSign = false;
            
            // With a reward box the items reach the bag only in the box's callback; otherwise they
            // are added at once.
            if (rewardItems.Count > 0)
            {
                if (showRewardBox)
                {
                    UIService.Instance.ShowGlobalItem(rewardItems, LocalizationService.GetUIText(EUIText.获得物品), ()=>
                    {
                        GameFacade.GetBagMgr().IncreaseItemsInBag(rewardItems);
                    });
                }
                else
                {
                    GameFacade.GetBagMgr().IncreaseItemsInBag(rewardItems);
                }
            }
            if (openPlayerId > 0)
            {
                UIService.Instance.OpenUI(UIName.UIRole, openPlayerId);
            }
        }

        /// <summary>
        /// Focus events do nothing in this window.
        /// </summary>
        public override void FocusLabel(GameObject obj, bool isFocus, bool pickOn)
        {
        }
    }

    /// <summary>
    /// Binds a UIDialog to three notifications.
    /// </summary>
    public class UIDialogMediator : Mediator
    {
        public const string NAME = "UIDialogMediator";

        public UIDialog _Ui
        {
            get { return (UIDialog)this.ViewComponent; }
        }

        public UIDialogMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }

        public override string[] ListNotificationInterests()
        {
            return new List<string>{"CV_RADAR_REFRESH", "CV_DIALOG_ADDITEM", "CV_DIALOG_DISPLAY"}.ToArray();
        }


        /// <summary>
        /// The body is cast per notification: a bool for display, a DialogInfo for
        /// CV_DIALOG_ADDITEM, which starts a new chain through NewDialog; a wrong type throws.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            var body = notification.Body;
            switch (notification.Name)
            {
                case "CV_DIALOG_DISPLAY":
                    _Ui.DisplayDialog((bool)body);
                    break;
                case "CV_DIALOG_ADDITEM":
                    _Ui.NewDialog((DialogInfo)body);
                    break;
                case "CV_RADAR_REFRESH":
                    _Ui.uiRadar.Refresh();
                    break;
            }
        }
    }
}
