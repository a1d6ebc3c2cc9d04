/*
 * Drives the settings screen: Init pauses the game timer, loads SystemSave values into sliders,
 * toggles and popups, wires button and hover handlers and prepares the key-map panel, while Close
 * writes SystemSave out only when hasChange was set and then resumes the timer. Each setter
 * compares its widget with systemSave, copies a different value in and sets hasChange; screen,
 * vsync, audio and language changes are also applied at once through SaveService, AudioSystem or
 * LocalizationService. Update turns controller and keyboard input into clicks, shortcuts and
 * step-wise slider changes. The UIClick, Trigger, PickOn and hover overrides move focus between
 * UIInteractive items, and EnableSlider puts a slider into an edit mode that blocks directional
 * navigation. The key-map panel swaps in its own navigation list and returns focus to the main
 * page through currentSettingInteractive when it closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Stars;
using UnityEngine.UI;
using System;

namespace LORVETRO {

    public class UISetUp : UIFrame {

        /// <summary>
        /// Ratio between a saved volume and its slider position: Init multiplies by it and the
        /// SetVolume methods divide by it, so a saved 1.0 shows as 0.5 and a slider at 0.8 stores
        /// 1.6.
        /// </summary>
        private float volumeOffset = 0.5f;
        private SystemSave systemSave;
        public UILabel contactLabel;
        public GameObject contactCopy;
        public UIToggle showHarm;
        public UIToggle vSync;
        public UIToggle autoDialog;
        public GameObject keyMap;
        public Transform left;
        public Transform right;
        public Transform buttonParent;
        public UILabel volumeTitle;
        public UILabel volumeBgmLabel;
        public UILabel volumeDialogLabel;
        public UILabel volumeEffectLabel;
        public UISlider volumeBgm;
        public UISlider volumeDialog;
        public UISlider volumeEffect;
        public UILabelPopup windowModePopup;
        public UILabelPopup resolutionPopup;
        public UILabelPopup languagePopup;
        public UILabelButton closeBtn;
        public UILabelButton homeBtn;
        public UILabelButton keyMapBtn;
        public UILabelButton keyMapCloseBtn;
        public UILabelButton keyMapResettingBtn;
        /// <summary>
        /// UIInteractivePopupNode entries of the visible key-binding group, rebuilt by InitKeyMap
        /// and walked by RefreshKeyMap to refresh their key options.
        /// </summary>
        private List<UIInteractive> keyMapInteractiveList = new List<UIInteractive>();
        private Transform keySettingTop;
        private Transform targetKM;
        /// <summary>
        /// Set by each setter that changes systemSave and by ResettingKeyMap; Close exports the
        /// system save only when it is true.
        /// </summary>
        public bool hasChange { get; set; }
        public UIInteractive[] settinglInteractivelist { get; set; }
        /// <summary>
        /// Last item focused on the main settings page, recorded by PickOn only while the key map
        /// is hidden, so CloseKeyMap can put focus back on it.
        /// </summary>
        private UIInteractive currentSettingInteractive;
        /// <summary>
        /// Input mode captured when the key map was last opened; ResettingKeyMap reuses it so the
        /// refreshed texts match the panel on screen.
        /// </summary>
        private bool isHandlerKeyMap;
        /// <summary>
        /// Starts true and is only overwritten from the config in InitKeyMap, so CloseKeyMap leaves
        /// main-page focus alone until the key map has been opened once with editing allowed.
        /// </summary>
        private bool forbiddenSettingKey = true;//禁止设置
        /// <summary>
        /// Maps each localized display name back to its enum value; the keys are rebuilt whenever a
        /// popup is refilled, and a repeated display name would make Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, ELanguageName> languageNameDic = new Dictionary<string, ELanguageName>();
        private Dictionary<string, EWindowMode> windowModeNameDic = new Dictionary<string, EWindowMode>();
        private UIGrid leftGrid;
        private UIGrid rightGrid;
        /// <summary>
        /// Time of the last held-input slider step and the current repeat delay; Update resets them
        /// to 0 and 0.5 seconds whenever no direction is held.
        /// </summary>
        private float crossTime = 0;
        private float crossInterval;
        private UILabel versionLabel;

        public override void Init(params object[] data) {

            // Pauses the game timer for as long as the screen is open; Close resumes it only on
            // the path that really closes the screen.
            TimerService.Instance.GamePause(true);
            frameName = EUIText.系统;
            frameIcon = "标题系统";
            // InitHandheld and InitDesktop reposition and recolor these fields, so they need to be
            // set before either layout method runs.
            leftGrid = left.GetComponent<UIGrid>();
            rightGrid = right.GetComponent<UIGrid>();
            versionLabel = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "Version");

            systemSave = SaveService.SystemSave;

            base.Init(data);

            // Sliders show the saved value times volumeOffset; e.g. a saved volumeBgm of 1.4 puts
            // the slider at 0.7.
            volumeDialog.value = systemSave.volumeDialog * volumeOffset;
            volumeEffect.value = systemSave.volumeEffect * volumeOffset;
            volumeBgm.value = systemSave.volumeBgm * volumeOffset;
            showHarm.value = systemSave.showHarm;
            vSync.value = systemSave.vSync;
            autoDialog.value = systemSave.autoDialog;

            // Each popup gets this frame as its owner before hover registration and before the
            // Init methods below fill its items.
            windowModePopup.Init(this);
            resolutionPopup.Init(this);
            languagePopup.Init(this);

            RegisterMouseHover(windowModePopup.gameObject);
            RegisterMouseHover(resolutionPopup.gameObject);
            RegisterMouseHover(languagePopup.gameObject);

            // Fills window mode, then resolution, then language; InitLanguage also starts the
            // coroutine that places the contact copy button.
            InitWindowMode();
            InitResolution();
            InitLanguage();

            versionLabel.text = FTConfig.setupConfig.packageName;

            if (UIService.Instance.IsOpened(UIName.UIMain)) {
                homeBtn.gameObject.SetActive(false);
            }

            closeBtn.RegisterMouseEvent(this, HandleClose);
            homeBtn.RegisterMouseEvent(this, HandleHome);
            keyMapBtn.RegisterMouseEvent(this, ShowKeyMap);
            keyMapCloseBtn.RegisterMouseEvent(this, CloseKeyMap);
            keyMapResettingBtn.RegisterMouseEvent(this, ResettingKeyMap);

            // The "setting" child holds the editable binding groups, while "map" holds one diagram
            // per input type that ShowKeyMap picks by name.
            keySettingTop = FTHelper.FindChildNode(keyMap, "setting");

            var map = FTHelper.FindChildNode(keyMap, "map").gameObject;
            var color = FTConfig.uiPickOnColor;

            // Every label and sprite in the diagrams, inactive ones included, takes the pick-on
            // color; labels also get a fixed size of 40, no bold, depth 1 and forbiddenScale set.
            foreach (var item in map.GetComponentsInChildren<LocalizationLabelMono>(true)) {
                item.forbiddenScale = true;
                item.bold = false;
                item.label.color = color;
                item.label.fontSize = 40;
                item.label.depth = 1;
            }

            foreach (var item in map.GetComponentsInChildren<UISprite>(true)) {
                item.color = color;
            }

            // Binding popups get events and their UIKeyMapPopup setup only when the config allows
            // editing keys; otherwise InitKeyMap keeps the setting column hidden.
            if (FTConfig.setupConfig.forbiddenSettingKey == false) {

                foreach (var item in keySettingTop.gameObject.GetComponentsInChildren<UIInteractivePopupNode>(true)) {
                    RegisterAllEvent(item);
                    RegisterMouseHover(item.popup.gameObject);
                    ((UIKeyMapPopup)item.popup).Init(this, systemSave, item.keyMapFunction, item.isOkCancel);
                }
            }

            // All interactives under the first center transform, inactive ones included, form the
            // main page's navigation list; those named "slider" also get SliderPress as a press
            // handler, matched by name.
            settinglInteractivelist = centerTransArr[0].GetComponentsInChildren<UIInteractive>(true);

            foreach (UIInteractive interactive in settinglInteractivelist) {
                RegisterAllEvent(interactive);
                if (interactive.name == "slider") {
                    RegisterPress(interactive.gameObject, "SliderPress");
                }
            }

            // Builds focus navigation over the main list, with the second argument following
            // whether a controller is active.
            InteractiveUIInit(settinglInteractivelist, FTConfig.handlerActive);
        }

        protected override void InitHandheld() {
            base.InitHandheld();

            // Rows are found by child path; the volume entries are the "slider" child of each
            // volume row, the same name that Update, Trigger and the focus overrides check.
            var language = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "language");
            var autoDialog = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "autoDialog");
            var showHarm = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "harm");
            var bgm = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "bgm/slider");
            var dialog = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "dialog/slider");
            var effect = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "effect/slider");

            // The handheld layout hides window mode, resolution, vsync and the volume title, and
            // moves the harm toggle into the left column under language and autoDialog.
            maskAlpha = 1;
            windowModePopup.transform.parent.gameObject.SetActive(false);
            resolutionPopup.transform.parent.gameObject.SetActive(false);
            vSync.gameObject.SetActive(false);
            volumeTitle.gameObject.SetActive(false);
            showHarm.transform.SetParent(left);

            if (FTConfig.MobileMode == false) {
                contactLabel.gameObject.SetActive(false);
            }

            // Both columns move to y 160 with 100-unit rows; Reposition re-lays the children after
            // the cellHeight change.
            left.localPosition = new Vector3(-600, 160, 0);
            right.localPosition = new Vector3(120, 160, 0);

            leftGrid.cellHeight = 100;
            leftGrid.Reposition();

            rightGrid.cellHeight = 100;
            rightGrid.Reposition();

            versionLabel.color = Color.white;

            // Rewires navigation into three rows: language, autoDialog and harm on the left, each
            // linked sideways to bgm, dialog and effect on its row; up from language, left from
            // harm and down from effect are cleared.
            language.down = autoDialog;
            language.right = bgm;
            language.up = null;

            autoDialog.up = language;
            autoDialog.right = dialog;
            autoDialog.down = showHarm;

            showHarm.up = autoDialog;
            showHarm.right = effect;
            showHarm.left = null;

            bgm.left = language;
            dialog.left = autoDialog;
            effect.left = showHarm;
            effect.down = null;
        }

        protected override void InitDesktop() {
            base.InitDesktop();

            var type = 0;
            float y = 700;

            // On Steam Deck the columns move up to y 250, the button bar down to -340, and rows
            // use 100 units.
            if (FTConfig.isSteamDeck) {
                left.localPosition = new Vector3(-600, 250, 0);
                right.localPosition = new Vector3(120, 250, 0);
                buttonParent.localPosition = new Vector3(0, -340, 0);
                leftGrid.cellHeight = 100;
                leftGrid.Reposition();

                rightGrid.cellHeight = 100;
                rightGrid.Reposition();
            }

            // The settings content under centerTransArr[0] is wrapped in a 1250 by 700 list frame
            // titled with the frameName and frameIcon set in Init.
            var frame = (UIFrameDesktop)frameMono;
            var listFrame = frame.CreateListFrame(centerTransArr[0], 1250, (int)y, this);
            frame.SetListTitle(listFrame, frameName, frameIcon);

            if (type != 0) {
                InitPSLayOut();
            }
            else {
                // The copy button gets a mouse handler here; UIClick then routes it to CopyContact
                // by its name "copy".
                RegisterMouseEvent(contactCopy);
            }
        }

        private void InitPSLayOut() {
            var language = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "language");
            var vSync = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "vSync");
            var autoDialog = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "autoDialog");
            var showHarm = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "harm");
            var bgm = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "bgm/slider");
            var dialog = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "dialog/slider");
            var effect = FTHelper.FindChildNodeComponent<UIInteractive>(gameObject, "effect/slider");

            windowModePopup.transform.parent.gameObject.SetActive(false);
            resolutionPopup.transform.parent.gameObject.SetActive(false);
            contactLabel.gameObject.SetActive(false);
            volumeTitle.gameObject.SetActive(false);
            showHarm.transform.SetParent(left);

            left.localPosition = new Vector3(-540, 140, 0);
            right.localPosition = new Vector3(60, 140, 0);
            closeBtn.transform.parent.localPosition = new Vector3(0, -230, 0);

            left.GetComponent<UIGrid>().Reposition();
            right.GetComponent<UIGrid>().Reposition();

            language.right = bgm;
            language.up = null;

            vSync.right = dialog;

            autoDialog.right = effect;
            autoDialog.down = showHarm;

            showHarm.up = autoDialog;
            showHarm.right = effect;

            bgm.left = language;
            dialog.left = vSync;
            effect.left = autoDialog;
            effect.down = null;
        }

        private void Update() {

            // Touch mode takes no keyboard or controller input on this screen.
            if (FTConfig.MobileMode) {
                return;
            }

            // A frame with the OK press only uses the focused item and skips every shortcut in the
            // else branch.
            InputKey();

            if (InputService.CheckUIOK()) {
                if (nowUIInteractive != null) {
                    nowUIInteractive.Use();
                }
            }
            else {
                // While the key map is open, cancel closes it and X resets the bindings; returning
                // keeps the main-page shortcuts for close, home and key map from firing as well.
                if (keyMap.activeSelf) {
                    if (InputService.CheckUICancel()) {
                        CloseKeyMap();
                    }

                    if (InputService.CheckUIHandleXDown()) {
                        keyMapResettingBtn.Click();
                    }

                    return;
                }

                // On the main page cancel goes through Close, which with a controller may only
                // close an open popup or leave slider edit mode.
                if (InputService.CheckUICancel()) {
                    Close();
                }

                if (InputService.CheckUIHandleXDown()) {
                    homeBtn.Click();
                }

                if (InputService.CheckUIHandleYDown()) {
                    keyMapBtn.Click();
                }

                // Step-wise adjustment runs only with a controller while a slider is focused and
                // in edit mode, the editable flag being set by EnableSlider.
                if (FTConfig.handlerActive && nowUIInteractive != null && nowUIInteractive.editable && nowUIInteractive.gameObject.name == "slider") {
                    var moveH = InputService.GetMoveH();
                    var moveV = InputService.GetMoveV();
                    var crossX = HandleInput.GetCrossX();
                    var crossY = HandleInput.GetCrossY();
                    float i = 0f;

                    // Direction priority is move H, move V, cross X, then cross Y; a positive
                    // reading steps the slider by +0.1 and a negative one by -0.1.
                    if (moveH != 0) {
                        i = (moveH > 0 ? 1 : -1) * 0.1f;
                    }
                    else if (moveV != 0) {
                        i = (moveV > 0 ? 1 : -1) * 0.1f;
                    }
                    else if (crossX != 0) {
                        i = (crossX > 0 ? 1 : -1) * 0.1f;
                    }
                    else if (crossY != 0) {
                        i = (crossY > 0 ? 1 : -1) * 0.1f;
                    }

                    if (i != 0) {
                        // After a release crossTime is 0, so the first step comes at once; while
                        // held, the delay drops by 0.01 each frame from 0.5 to a floor of 0.1,
                        // e.g. at 60 frames per second it reaches 0.1 after 40 frames.
                        if (Time.realtimeSinceStartup - crossTime > crossInterval) {
                            crossTime = Time.realtimeSinceStartup;
                            // The slider's parent row name selects bgm, dialog or effect; any
                            // other parent name changes nothing.
                            var type = nowUIInteractive.transform.parent.name;

                            if (type == "bgm") {
                                volumeBgm.value += i;
                            }
                            else if (type == "dialog") {
                                volumeDialog.value += i;
                            }
                            else if (type == "effect") {
                                volumeEffect.value += i;
                            }
                        }

                        crossInterval -= 0.01f;
                        if (crossInterval < 0.1f) {
                            crossInterval = 0.1f;
                        }
                    }
                    else {
                        crossTime = 0;
                        crossInterval = 0.5f;
                    }
                }
            }
        }

        #region 界面初始化
        /// <summary>
        /// Display names are localized, so both name lookups and popups are rebuilt after a
        /// language change, otherwise ChooseLanguage and ScreenMode would no longer find the popup
        /// values.
        /// </summary>
        protected override void OnLanguageChanged() {
            base.OnLanguageChanged();
            InitLanguage();
            InitWindowMode();
            adapterTip.Refresh();//刷新标签提示
        }

        private void InitWindowMode() {
            windowModeNameDic.Clear();
            windowModePopup.items.Clear();
            string nowWindowModeName = "";

            // Each EWindowMode value adds its localized name to the lookup and the popup in enum
            // order; the name of the saved mode becomes both the selected value and the shown
            // info.
            foreach (EWindowMode windowMode in Enum.GetValues(typeof(EWindowMode))) {
                var windowModeName = LocalizationService.GetWindowModeName(windowMode);
                windowModeNameDic.Add(windowModeName, windowMode);

                if (windowMode == systemSave.windowMode) {
                    nowWindowModeName = windowModeName;
                }

                windowModePopup.items.Add(windowModeName);
            }

            windowModePopup.value = nowWindowModeName;
            windowModePopup.SetInfo(nowWindowModeName);
        }

        private void InitResolution() {
            resolutionPopup.items.Clear();

            foreach (EWindowSize windowSize in Enum.GetValues(typeof(EWindowSize))) {
                // Sizes for which GetWindowSize returns null or empty under the current
                // fullScreenSize are left out of the list.
                var size = FTHelper.GetWindowSize(windowSize, FTConfig.fullScreenSize);
                if (string.IsNullOrEmpty(size) == false) {
                    resolutionPopup.items.Add(size);
                }
            }

            var nowWindowSizeName = FTHelper.GetWindowSizeName(systemSave.windowSize);
            resolutionPopup.value = nowWindowSizeName;
        }

        /// <summary>
        /// 初始化语言，二次格式化字符串多,最好再初始化的时候设置
        /// </summary>
        private void InitLanguage() {
            // The popup and the lookup are cleared first, so repeated calls from OnLanguageChanged
            // do not add duplicates, which Dictionary.Add would reject.
            languagePopup.Clear();
            languageNameDic.Clear();

            // Languages can only be picked while UIMain is open; in the other case the popup is
            // disabled and its row label greyed, though it still shows the current language below.
            if (UIService.Instance.IsOpened(UIName.UIMain)) {
                foreach (ELanguageName languageName in Enum.GetValues(typeof(ELanguageName))) {
                    var strLanguageName = LocalizationService.GetLanguageName(languageName);
                    var font = LocalizationService.Instance.GetUIFont(languageName, "fonts_ui");
                    languagePopup.AddItem(strLanguageName, font);
                    languageNameDic.Add(strLanguageName, languageName);
                }
            }
            else {
                //主界面打开的时候不禁用
                languagePopup.Active(false);
                var text = FTHelper.FindChildNodeComponent<UILabel>(languagePopup.transform.parent.gameObject, "label");
                if (text) {
                    text.color = FTConfig.uiDisableColor;
                }
            }

            var strNowLanguageName = LocalizationService.GetLanguageName(SaveService.Language);
            languagePopup.SetInfo(strNowLanguageName);

            // Re-placing the copy button after each rebuild keeps it beside the contact text,
            // whose width can change with the text.
            StartCoroutine(SetContact());
        }
        #endregion

        /// <summary>
        /// Waits 0.05 seconds of real time, unaffected by Time.timeScale, so the label has laid out
        /// its text before its width is read; the button then sits 30 units to the right of it.
        /// </summary>
        private IEnumerator SetContact() {
            yield return new WaitForSecondsRealtime(0.05f);
            contactCopy.transform.localPosition = new Vector3(contactLabel.width + 30, 0);
        }

        /// <summary>
        /// 复制文本到剪贴板
        /// </summary>
        public void CopyContact() {
            //去除联系信息多余的空格与换行
            var text = contactLabel.text;
            // The text must contain exactly one colon; e.g. "Mail : abc" copies "abc", while text
            // with no colon or with two or more copies an empty string.
            var contactStr = "";
            if (string.IsNullOrEmpty(text) == false) {
                var strs = text.Split(":");
                if (strs.Length == 2) {
                    contactStr = strs[1].Trim();
                }
            }

            GUIUtility.systemCopyBuffer = contactStr;
        }

        #region 界面控制
        public override void Close(GameObject go = null) {
            var isClose = true;
            // With a controller, cancel peels back one layer per press: an open popup list closes
            // first, then a slider in edit mode is released with a sound, and only then does the
            // screen close; without a controller it closes at once.
            if (FTConfig.handlerActive) {
                if (UIPopupList.isOpen) {
                    UIPopupList.Close();
                    isClose = false;
                }
                else {
                    if (nowUIInteractive != null && nowUIInteractive.editable && nowUIInteractive.gameObject.name == "slider") {
                        EnableSlider(nowUIInteractive, false);
                        SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(304, 1, false, EAudioType.音效, 0);
                        isClose = false;
                    }
                }
            }

            if (isClose) {
                // Saving happens only here, once per visit and only when hasChange was set; the
                // timer is unpaused after the base close to undo the pause from Init.
                if (hasChange) {
                    SaveService.Instance.saveSystemFlag = true;
                    SaveService.Instance.ExportSystemSave();
                }

                base.Close(go);
                TimerService.Instance.GamePause(false);
            }
        }

        private void CloseKeyMap() {
            // An open binding popup is closed first and the panel stays up, so cancel inside a
            // popup does not drop the whole key map.
            if (UIPopupList.isOpen && UIPopupList.current != null) {
                UIPopupList.current.CloseSelf();
                return;
            }

            keyMap.SetActive(false);
            // When editing is allowed, main-page navigation is rebuilt and focus goes to the item
            // PickOn recorded, or to the list's default when none was recorded.
            if (forbiddenSettingKey == false) {
                if (currentSettingInteractive == null) {
                    InteractiveUIInit(settinglInteractivelist, FTConfig.handlerActive);
                }
                else {
                    InteractiveUIInit(settinglInteractivelist, false);
                    SetNowUIInteractive(currentSettingInteractive, false);
                }
            }
        }

        private void ResettingKeyMap() {
            // Handler bindings are emptied before defaults are restored and pushed to input; the
            // confirm style is forced to A confirm, B cancel, and onHandlerChanged fires only if
            // the style actually changed.
            systemSave.keyMapHandlerDic.Clear();
            systemSave.SetDefaultKeyMap();
            SaveService.Instance.SetKeyMapInput();
            if (systemSave.confirmStyle != EConfirmStyle.A确认B取消) {
                systemSave.confirmStyle = EConfirmStyle.A确认B取消;
                FTConfig.onHandlerChanged?.Invoke();
            }
            hasChange = true;
            RefreshKeyMap(isHandlerKeyMap);
        }

        /// <summary>
        /// 显示按键映射界面
        /// </summary>
        private void ShowKeyMap() {
            keyMap.SetActive(true);

            // All diagrams are hidden, then one is chosen with keyboard and mouse taking priority
            // over a controller and a controller over touch; if no child has that name nothing
            // else is set up.
            var map = FTHelper.FindChildNode(keyMap, "map");
            FTHelper.InactiveChildren(map);

            var mapType = "";
            if (FTConfig.kbMouseActive) {
                mapType = "KB";
            }
            else if (FTConfig.handlerActive) {
                mapType = "XB";
            }
            else if (FTConfig.MobileMode) {
                mapType = "Touch";
            }

            targetKM = FTHelper.FindChildNode(map.gameObject, mapType);
            if (targetKM) {
                targetKM.gameObject.SetActive(true);
                InitKeyMap();
            }
        }

        private void InitKeyMap() {
            keyMapInteractiveList.Clear();
            // Captures the input mode and the config flag; CloseKeyMap and ResettingKeyMap later
            // rely on these values.
            isHandlerKeyMap = FTConfig.handlerActive;
            forbiddenSettingKey = FTConfig.setupConfig.forbiddenSettingKey;

            // The list was just cleared, so this call only updates the diagram texts; the popups
            // receive their options in the loop below.
            RefreshKeyMap(isHandlerKeyMap);

            keySettingTop.gameObject.SetActive(forbiddenSettingKey == false);
            keyMapCloseBtn.Display(forbiddenSettingKey == false);
            keyMapResettingBtn.Display(forbiddenSettingKey == false);

            // With editing forbidden, the diagram is centered and the setting column, close and
            // reset buttons stay hidden.
            if (forbiddenSettingKey) {
                targetKM.transform.localPosition = Vector3.zero;
                return;
            }

            // The diagram moves down by 280 or 290 units to make room for the binding column; a
            // slider still in edit mode is released so its navigation lock is dropped.
            targetKM.transform.localPosition = isHandlerKeyMap ? new Vector3(0, -280, 0) : new Vector3(0, -290, 0);
            if (isHandlerKeyMap && nowUIInteractive != null && nowUIInteractive.editable) {
                EnableSlider(nowUIInteractive, false);
            }

            // Every setting group except the "bg" child is hidden before the Handler or KB group
            // is shown.
            FTHelper.InactiveChildren(keySettingTop, new List<string>() { "bg" });
            var typeName = isHandlerKeyMap ? "Handler" : "KB";
            var settingParent = FTHelper.FindChildNode(keySettingTop.gameObject, typeName);
            settingParent.gameObject.SetActive(true);

            // Nodes form two navigation columns: x alternates 0 and 1 and y grows every second
            // node, so the first four get (0,0), (1,0), (0,1) and (1,1).
            var x = 0;
            var y = 0;
            foreach (var item in settingParent.gameObject.GetComponentsInChildren<UIInteractivePopupNode>()) {
                item.x = x;
                item.y = y;
                keyMapInteractiveList.Add(item);
                x++;

                if (x > 1) {
                    x = 0;
                    y++;
                }

                var label = FTHelper.FindChildNodeComponent<LocalizationLabelMono>(item.gameObject, "label");

                if (label != null) {
                    EUIText labelText;
                    // Confirm/cancel rows are labelled with the confirm key text; other rows take
                    // the function name for the current input type.
                    if (item.isOkCancel) {
                        labelText = EUIText.确认键;
                    }
                    else {
                        labelText = isHandlerKeyMap ? LocalizationService.GetKeyMapTextOfHandler(item.keyMapFunction) : LocalizationService.GetKeyMapTextOfKB(item.keyMapFunction);
                    }

                    label.SetText(labelText);
                }

                ((UIKeyMapPopup)item.popup).InitKeyOption(isHandlerKeyMap);
                item.EndPitchOn();
            }

            // Key-map navigation replaces the main page's list until CloseKeyMap restores it.
            InteractiveUIInit(keyMapInteractiveList, FTConfig.handlerActive);
        }

        public void RefreshKeyMap(bool handlerActive) {
            foreach (var interactive in keyMapInteractiveList) {
                ((UIKeyMapPopup)((UIInteractivePopupNode)interactive).popup).InitKeyOption(handlerActive);
            }

            // Japanese uses a full-width slash without spaces as the separator, other languages "
            // / ".
            var keyShaprator = SaveService.Language == ELanguageName.日语 ? "／" : " / ";
            foreach (var item in targetKM.gameObject.GetComponentsInChildren<LocalizationKeyMapText>()) {
                List<EUIText> tips = new List<EUIText>();
                //添加确认键
                if (handlerActive) {
                    // On a controller A and B first get a confirm or cancel entry from
                    // confirmStyle: with A确认B取消, A reads 确认键 and B 取消键, and the reverse for any
                    // other style.
                    if (item.keyMapHandler == EKeyMapHandler.A) {
                        EUIText textA = systemSave.confirmStyle == EConfirmStyle.A确认B取消 ? EUIText.确认键 : EUIText.取消键;
                        tips.Add(textA);
                    }
                    else if (item.keyMapHandler == EKeyMapHandler.B) {
                        EUIText textB = systemSave.confirmStyle == EConfirmStyle.A确认B取消 ? EUIText.取消键 : EUIText.确认键;
                        tips.Add(textB);
                    }
                }

                //添加功能键
                var keyMapFunctionList = handlerActive ? systemSave.GetKeyMapFunctionListOfHandler(item.keyMapHandler) : systemSave.GetKeyMapFuntionListOfKB(item.keyMapKB);

                //转换为文本Id
                var textList = handlerActive ? LocalizationService.GetKeyMapTextListOfHandler(keyMapFunctionList) : LocalizationService.GetKeyMapTextListOfKB(keyMapFunctionList);
                // Every function bound to the key follows the confirm or cancel entry, and SetText
                // joins the whole list with the separator.
                tips.AddRange(textList);

                item.SetText(tips, keyShaprator);
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void HandleClose() {
            Close();
        }

        /// <summary>
        /// 切换到首页
        /// </summary>
        public void HandleHome() {
            // Asks for confirmation; on confirm Close runs first, saving and unpausing, and then
            // PartialBackHome; cancelling does nothing.
            UIService.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作确认), LocalizationService.GetUIText(EUIText.是否返回首页), () => {
                Close();
                UIService.Instance.PartialBackHome();
            }, () => { });
        }

        /// <summary>
        /// 显示流血特效
        /// </summary>
        public void ToggleShowHarm() {
            // Flips the toggle and then applies it through the matching setter; the vsync and
            // auto-dialog toggles follow the same pattern.
            showHarm.value = !showHarm.value;
            SetShowHarm();
        }

        /// <summary>
        /// 开启垂直同步
        /// </summary>
        public void ToggleVSync() {
            vSync.value = !vSync.value;
            SetVSync();
        }

        /// <summary>
        /// 自动对话
        /// </summary>
        public void ToggleAutoDialog() {
            autoDialog.value = !autoDialog.value;
            SetAutoDialog();
        }
        #endregion

        #region 选择触发
        /// <summary>
        /// 切换窗口模式
        /// </summary>
        public void ScreenMode() {
            // The popup holds a localized name; one missing from the lookup is ignored.
            if (windowModeNameDic.ContainsKey(windowModePopup.value) == false) {
                return;
            }

            var windowMode = windowModeNameDic[windowModePopup.value];
            // Only a different mode updates the save, rebuilds the popup, applies the screen and
            // marks a change.
            if (windowMode != systemSave.windowMode) {
                systemSave.windowMode = windowMode;
                InitWindowMode();
                SaveService.Instance.SetScreen();
                hasChange = true;
            }

            // Resolution is selectable only in EWindowMode.窗口模式, with its label greyed otherwise;
            // this runs even when the mode did not change.
            resolutionPopup.Active(windowMode == EWindowMode.窗口模式);
            var label = FTHelper.FindChildNodeComponent<UILabel>(resolutionPopup.transform.parent.gameObject, "label");
            if (label) {
                label.color = windowMode == EWindowMode.窗口模式 ? FTConfig.uiLabelNormalColor : FTConfig.uiDisableColor;
            }
        }

        /// <summary>
        /// 切换窗口大小
        /// </summary>
        public void ScreenWindow() {
            // "W" plus the popup text must name an EWindowSize member, otherwise Enum.Parse throws
            // an ArgumentException.
            var windowSize = (EWindowSize)Enum.Parse(typeof(EWindowSize), "W" + resolutionPopup.value);
            resolutionPopup.SetInfo(resolutionPopup.value);
            if (windowSize != systemSave.windowSize) {
                systemSave.windowSize = windowSize;
                InitResolution();
                SaveService.Instance.SetScreen();
                hasChange = true;
            }
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        public void ChooseLanguage() {
            if (languageNameDic.ContainsKey(languagePopup.value) == false) {
                return;
            }

            var languageName = languageNameDic[languagePopup.value];
            // Only a language different from the saved one is passed to
            // LocalizationService.ChangeLanguage and marks a change.
            if (languageName != systemSave.language) {
                LocalizationService.ChangeLanguage(languageName);
                hasChange = true;
            }
        }

        /// <summary>
        /// 设置流血特效
        /// </summary>
        public void SetShowHarm() {
            if (systemSave.showHarm != showHarm.value) {
                systemSave.showHarm = showHarm.value;
                hasChange = true;
            }
        }

        /// <summary>
        /// 设置垂直同步
        /// </summary>
        public void SetVSync() {
            if (systemSave.vSync != vSync.value) {
                systemSave.vSync = vSync.value;
                // Vsync is applied immediately through SaveService, unlike the harm and
                // auto-dialog flags, which are only stored.
                SaveService.Instance.VSync();
                hasChange = true;
            }
        }

        /// <summary>
        /// 设置自动对话
        /// </summary>
        public void SetAutoDialog() {
            if (systemSave.autoDialog != autoDialog.value) {
                systemSave.autoDialog = autoDialog.value;
                hasChange = true;
            }
        }

        /// <summary>
        /// 调整背景音音量
        /// </summary>
        public void SetVolumeBgm() {
            // The slider value is converted back to save units while the label shows the raw
            // slider value to one decimal; e.g. a slider at 0.6 shows "0.6" and stores 1.2, and
            // AudioSystem is only told when the stored value changes.
            var value = volumeBgm.value / volumeOffset;
            volumeBgmLabel.text = volumeBgm.value.ToString("f1");

            if (systemSave.volumeBgm != value) {
                systemSave.volumeBgm = value;
                hasChange = true;
                SingletonNewFirst<AudioSystem>.Get().UpdateBgmVolum();
            }
        }

        /// <summary>
        /// 调整对话音量
        /// </summary>
        public void SetVolumeDialog() {
            var value = volumeDialog.value / volumeOffset;
            volumeDialogLabel.text = volumeDialog.value.ToString("f1");

            if (systemSave.volumeDialog != value) {
                systemSave.volumeDialog = value;
                hasChange = true;
                SingletonNewFirst<AudioSystem>.Get().UpdateDialogVolum();
            }
        }

        /// <summary>
        /// 调整音效音量
        /// </summary>
        public void SetVolumeEffect() {
            var value = volumeEffect.value / volumeOffset;
            volumeEffectLabel.text = volumeEffect.value.ToString("f1");

            if (systemSave.volumeEffect != value) {
                systemSave.volumeEffect = value;
                hasChange = true;
                SingletonNewFirst<AudioSystem>.Get().UpdateEffectVolum();
            }
        }

        /// <summary>
        /// The thumb shows only while editing; blocking cross and joystick moves while editable
        /// lets Update use directional input for the value instead of moving focus.
        /// </summary>
        private void EnableSlider(UIInteractive interactive, bool flag) {
            FTHelper.FindChildNode(interactive.gameObject, "thumb").gameObject.SetActive(flag);
            interactive.editable = flag;
            forbiddenCrossMove = flag;
            forbiddenJoystickMove = flag;
        }

        public void SliderPress(GameObject obj) {
            // Acts only while a popup list is open; after 0.1 seconds of real time the pressed
            // slider takes focus from the current item and enters edit mode.
            if (UIPopupList.isOpen) {
                StartCoroutine(IESliderPress(obj));
            }
        }

        private IEnumerator IESliderPress(GameObject obj) {
            yield return new WaitForSecondsRealtime(0.1f);
            var interactive = obj.GetComponent<UIInteractive>();

            if (interactive != null && nowUIInteractive != null && nowUIInteractive != interactive) {
                nowUIInteractive.EndPitchOn();
                SetNowUIInteractive(interactive, false);
                EnableSlider(interactive, true);
            }
        }
        #endregion

        #region 鼠标键盘控制
        public override void UIClick(GameObject obj) {
            if (obj.GetComponent<UIFTButton>() != null) {
                base.UIClick(obj);
                return;
            }

            if (obj.name == "copy") {
                CopyContact();
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319, 1, false, EAudioType.音效, 0);
                return;
            }

            // Clicking any other interactive moves focus to it without pick-on; sliders are left
            // out so a click does not pull focus there.
            if (obj.name != "slider") {
                var interactive = obj.GetComponent<UIInteractive>();
                if (interactive != null && nowUIInteractive != null && nowUIInteractive != interactive) {
                    nowUIInteractive.EndPitchOn();
                    SetNowUIInteractive(interactive, false);
                }
            }

            if (obj.GetComponent<UIToggle>() != null) {
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319, 1, false, EAudioType.音效, 0);
            }
        }

        public override void Trigger(GameObject obj) {
            var interactive = obj.GetComponent<UIInteractive>();

            // Confirm on a popup item or a binding node clicks its owning popup instead of the
            // item itself.
            if (interactive != null && interactive is UIInteractivePopupItem) {
                ((UIInteractivePopupItem)interactive).parentPopup.Click();
                return;
            }

            if (interactive != null && interactive is UIInteractivePopupNode) {
                ((UIInteractivePopupNode)interactive).popup.Click();
                return;
            }

            if (obj.GetComponent<UIFTButton>() != null) {
                base.Trigger(obj);
                return;
            }

            // Toggles flip their value and a slider enters edit mode; the click sound plays for
            // every object that reaches this switch, matched or not.
            switch (obj.name) {
                case "vSync":
                case "harm":
                case "autoDialog":
                    var toggle = obj.GetComponent<UIToggle>();
                    toggle.value = !toggle.value;
                    break;
                case "slider":
                    EnableSlider(interactive, true);
                    break;
            }

            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(319, 1, false, EAudioType.音效, 0);
        }

        public override void PickOn(GameObject obj) {
            base.PickOn(obj);
            var interactive = obj.GetComponent<UIInteractive>();
            if (interactive != null) {
                if (keyMap.activeSelf == false) {
                    // Items inside the key map are not recorded, so CloseKeyMap returns focus to
                    // the last main-page item.
                    currentSettingInteractive = interactive;
                }

                if (interactive is UIInteractivePopupItem && UIPopupList.current != null) {
                    ((UIInteractivePopupItem)interactive).parentPopup.PickOn(interactive.y);
                }
            }
        }

        public override void EndPickOn(GameObject obj) {
            base.EndPickOn(obj);

            // Focus leaving a slider always ends its edit mode; popup items instead clear their
            // highlight in the parent popup by row index y.
            if (obj.name == "slider") {
                var interactive = obj.GetComponent<UIInteractive>();
                EnableSlider(interactive, false);
                return;
            }

            var item = obj.GetComponent<UIInteractive>();

            if (item != null && item is UIInteractivePopupItem) {
                ((UIInteractivePopupItem)item).parentPopup.EndPickOn(item.y);
            }
        }

        public override void UIHoverOver(GameObject obj) {
            var name = obj.name;
            // Close and FT buttons only get hover focus and nothing else.
            if (name == "close" || obj.GetComponent<UIFTButton>() != null) {
                UIFocus(obj, true, false);
                return;
            }

            var interactive = obj.GetComponent<UIInteractive>();
            // While a popup list is open only its items react to hover, so the page beneath keeps
            // its focus.
            if (UIPopupList.isOpen) {
                if (interactive != null && interactive.GetType() == typeof(UIInteractivePopupItem)) {
                    HandleUIInteractive(interactive);
                }
            }
            else {
                // Hovering a popup widget focuses its parent row, and hovering a slider enters
                // edit mode straight away.
                if (obj.GetComponent<UIFTPopup>() != null) {
                    interactive = obj.transform.parent.gameObject.GetComponent<UIInteractive>();
                }
                else if (name == "slider") {
                    EnableSlider(interactive, true);
                }

                HandleUIInteractive(interactive);
            }
        }

        public override void UIHoverOut(GameObject obj) {
            if (obj.name == "close" || obj.GetComponent<UIFTButton>() != null) {
                UIFocus(obj, false, false);
            }
        }

        public override void UIFocus(GameObject obj, bool isFocus, bool pickOn) {
            // Sliders and popups pass focus to their parent row, so FocusSprite sees row names
            // such as bgm, dialog and effect.
            if (obj.name == "slider" || obj.GetComponent<UIFTPopup>() != null) {
                base.UIFocus(obj.transform.parent.gameObject, isFocus, pickOn);
            }
            else {
                base.UIFocus(obj, isFocus, pickOn);
            }
        }

        protected override void FocusSprite(GameObject obj, bool isFocus, bool pickOn) {
            var name = obj.name;
            // Only the three named buttons use the base sprite focus; any object not matched below
            // gets no sprite change.
            if (name == "返回" || name == "copy" || name == "close") {
                base.FocusSprite(obj, isFocus, pickOn);
            }
            else if (name == "bgm" || name == "dialog" || name == "effect") {
                // Volume rows tint the slider's fg texture and scale its thumb by uiFocusScale
                // while focused.
                FTHelper.FindChildNodeComponent<UITexture>(obj, "slider/fg").color = isFocus ? FTConfig.uiIconFocusColor : FTConfig.uiIconNormalColor;
                FTHelper.FindChildNode(obj, "slider/thumb").localScale = Vector3.one * (isFocus ? FTConfig.uiFocusScale : 1);
            }
            else if (keyMap.activeSelf) {
                //按键映射里面弹窗的焦点
                UIInteractivePopupNode node = obj.GetComponent<UIInteractivePopupNode>();
                UIInteractivePopupItem item = obj.GetComponent<UIInteractivePopupItem>();

                // In the key map a node highlights its popup's info, and an item highlights itself
                // inside its parent popup.
                if (node != null) {
                    node.popup.SetInfoFocus(isFocus);
                }
                else if (item != null) {
                    item.parentPopup.SetItemFocus(obj, isFocus);
                }
            }
        }

        protected override void FocusScale(GameObject obj, bool isFocus, bool pickOn) {
            // Every other object is left unscaled.
            if (obj.name == "返回" || obj.name == "copy") {//设置界面的返回按钮加粗和缩放，防止被左下角的本地化标签管理
                base.FocusScale(obj, isFocus, pickOn);
            }
        }
        #endregion
    }
}
