/*
 * Opens and closes UI prefabs under one persistent root, tracking each panel by its UIFormMode.
 * Pop panels accumulate in PopUIList with rising depth, Fix panels sit in a fixed depth band, and
 * InScene panels replace one another through a name stack; Fix and InScene panels are also kept by
 * name in BaseList. Awake builds the root, fade overlay, mask prefab and shared materials, then
 * PartialAwake loads the frame and title prefabs and registers commands. OpenUI sets depth and
 * bookkeeping, raises the static open flags, then calls the panel's Init; CloseUI undoes the
 * bookkeeping and clears those flags.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Stars;
using UnityEngine.EventSystems;

namespace LORVETRO
{
    public class UIService: SingletonMonoBehaviour<UIService>
    {
        protected const string UIPath = "Prefabs/UI/";
        /// <summary>
        /// Holds loaded prefab assets, not live instances, so reopening a name skips the load and
        /// only instantiates.
        /// </summary>
        protected Dictionary<UIName, GameObject> CacheUI = new Dictionary<UIName, GameObject>();
        protected Animator fadeAnimator;
        protected GameObject maskPrefab;
        /// <summary>
        /// Names of InScene panels in open order; a close of any InScene panel pops the top entry.
        /// </summary>
        protected Stack<UIName> InSceneNameList = new Stack<UIName>();
        /// <summary>
        /// Open Pop panels in open order; these never enter BaseList.
        /// </summary>
        protected List<UIBase> PopUIList = new List<UIBase>();
        /// <summary>
        /// Fix and InScene panels, at most one per name; GetUIBaseByName and IsOpened read only
        /// this map.
        /// </summary>
        protected Dictionary<UIName, UIBase> BaseList = new Dictionary<UIName, UIBase>();
        protected int fixDepth  = 1000;
        /// <summary>
        /// Rises by 2 for each Pop opened and falls by 2 for each Pop closed, e.g. the first Pop
        /// gets 2002 and the second 2004.
        /// </summary>
        protected int popDepth    = 2000;
        static public UnityEngine.Camera uiCamera;
        static public Material matFocus;
        static public Material matWhite;
        static public Material matBgDisable;
        static public Material matIconDisable;
        /// <summary>
        /// These three flags are raised in PartialPreUIInit and lowered in ParticalAfterUIClose,
        /// keyed by panel name.
        /// </summary>
        static public bool IsDialogOpen;
        static public bool IsWeatherOpen;
        static public bool IsOptionSelectorOpen;
        GameObject framePrefab;
        GameObject titlePrefab;

        #region 重载函数
        /// <summary>
        /// awake
        /// </summary>
        void PartialAwake()
        {
            UIService.matFocus = new Material(Shader.Find("2DxFX/Standard/ColorChange"));
            UIService.matFocus.SetFloat("_Alpha", 0);
            UIService.matFocus.SetFloat("_Sat", 1.2f);
            UIService.matFocus.SetFloat("_Val", 1.5f);

            string file = null;
            // The prefab chosen here must match the component CreateFrame attaches, since both
            // test the same HandheldMode flag.
            if (FTConfig.HandheldMode)
            {
                file = "UIFrameHandheld.prefab";
            }
            else
            {
                file = "UIFrameDesktop.prefab";
            }
            var framePrefabBundle = ResourceMgr.LoadSync(UIPath + file);
            framePrefab = framePrefabBundle.mainObject as GameObject;

            var titlePrefabBundle = ResourceMgr.LoadSync(UIPath + "UIFrameTitle.prefab");
            titlePrefab = titlePrefabBundle.mainObject as GameObject;
            // Each registration passes a lambda that builds a new command object whenever the
            // factory is invoked.
            Game.Get().RegisterCommand("SHOW_GLOBAL_TIP", () => { return new ShowGlobalTipCommand(); });
            Game.Get().RegisterCommand("SHOW_FLOAT_TEXT", () => { return new ShowFloatTextCommand(); });
            Game.Get().RegisterCommand("SHOW_NET_CONNECTION_TIPS", () => { return new NetConnectionShowCommand(); });
            Game.Get().RegisterCommand("HIDE_NET_CONNECTION_TIPS", () => { return new NetConnectionHideCommand(); });
            Game.Get().RegisterCommand("NET_SEND_NETWORK_NEWS", () => { return new NetNewsSendCommand(); });
            Game.Get().RegisterCommand("NET_RECEIVES_NETWORK_NEWS", () => { return new NetNewsReceiveCommand(); });
        }

        /// <summary>
        /// PartialPreUIInit
        /// </summary>
        void PartialPreUIInit(UIBase uibase)
        {
            // The names are mutually exclusive, so each call raises at most one flag and returns
            // early.
            if (uibase._UIName == UIName.UIDialog)
            {
                IsDialogOpen = true;
                return;
            }
            if (uibase._UIName == UIName.UIWeather)
            {
                IsWeatherOpen = true;
                return;
            }
            if (uibase._UIName == UIName.UIOptionElevator || uibase._UIName == UIName.UIOptionSlot)
            {
                IsOptionSelectorOpen = true;
            }
        }

        /// <summary>
        /// ParticalAfterUIClose
        /// </summary>
        void ParticalAfterUIClose(UIName uiName)
        {
            if (uiName == UIName.UIDialog)
            {
                IsDialogOpen = false;
                return;
            }
            if (uiName == UIName.UIWeather)
            {
                IsWeatherOpen = false;
                return;
            }
            if (uiName == UIName.UIOptionElevator || uiName == UIName.UIOptionSlot)
            {
                IsOptionSelectorOpen = false;
            }
        }
        /// <summary>
        /// 需要遮罩的UI
        /// </summary>
        protected bool PartialCheckUIGlobal(UIName uiName)
        {
            // IsGlobalOpened applies this test only to PopUIList, so these names count only while
            // open as Pop panels.
            if (uiName == UIName.UIGuide ||
                uiName == UIName.UIGlobalTip)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// PartialNewGame
        /// </summary>
        public void PartialNewGame()
        {   
            // Fetched before the fade and captured by the callback below.
            var sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            FTConfig.showFightingTip = false;
            SingletonNewFirst<AudioSystem>.Get().StopAllBgm();
            // The new-game setup runs inside the callback handed to FadeScreenColorIn, not
            // immediately.
            SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorIn(new Callback(() => {
                FTConfig.isNewGame = true;
                FTConfig.runningMode = ERunningMode.正常运行;
                FTConfig.flowFileName = "flowOverture";
                FTConfig.missionFileName = "missionOverture";
                sceneProxy.SetSaveData(SingletonMonoBehaviour<SaveService>.Instance.GetSaveNew());
                sceneProxy.SetTimePeriod(ETimePeriod.夜晚);
                sceneProxy.StopTimePeriod();
                sceneProxy.CheckAndOpenCharacter(107);

                // This OpenUI overload also schedules a SceneLoader scene change for the end of
                // the frame.
                SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIGame, new GameScene());
                SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMiniMap, new MiniMap());
            }), true);
        }

        public void PartialBackHome()
        {
            SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorIn(new Callback(() => {
                // The map is destroyed only when a GameFacade exists.
                if (GameFacade.Get() != null)
                {
                    GameFacade.GetMapMgr().DestroyMap(EGameMap.None);
                }
                CloseAllUI();
                // Passing false closes every Pop, including UICustom panels that the default call
                // would keep.
                CloseAllPop(false);
                OpenUI(UIName.UIMain, new MainScene());
            }), true);
        }
        #endregion

        public GameObject UiRoot { get; protected set; }

        protected override void Awake()
        {
            // LoadUIRoot must run before LoadFade, because LoadFade parents the fade object under
            // UiRoot.transform.
            base.Awake();

            LoadUIRoot();
            LoadFade();
            //创建UIMask
            var maskBundle = ResourceMgr.LoadSync("Prefabs/UI/UIMask.prefab");
            maskPrefab = maskBundle.mainObject as GameObject;

            UIService.matBgDisable = new Material(Shader.Find("2DxFX/Standard/Color"));
            UIService.matBgDisable.SetFloat("_Alpha", 0);
            matBgDisable.SetColor("_ColorX", FTConfig.uiPickOnColor);
            UIService.matIconDisable = new Material(Shader.Find("2DxFX/Standard/Color"));
            UIService.matIconDisable.SetFloat("_Alpha", 0);
            matIconDisable.SetColor("_ColorX", FTConfig.uiDesktopDisableColor);
            UIService.matWhite = new Material(Shader.Find("2DxFX/Standard/Color"));
            UIService.matWhite.SetFloat("_Alpha", 0);
            // Runs last, after the root and materials exist.
            PartialAwake();
        }

        void LoadUIRoot()
        {
            // The root is created only once, even if this method is called again.
            if (null != UiRoot)
            {
                return;
            }

            UiRoot = ResourceMgr.GetGameObject("Prefabs/UI/UI_Root.prefab");
            UiRoot.transform.localPosition = Vector3.zero;
            UiRoot.transform.localScale = Vector3.one;
            uiCamera = FTHelper.FindChildNodeComponent<UnityEngine.Camera>(UiRoot, "UICamera");
            // The root survives scene loads, and so does every panel parented under it.
            GameObject.DontDestroyOnLoad(UiRoot);
        }

        public void LoadFade()
        {
            GameObject fadeObj = ResourceMgr.GetGameObject("Prefabs/UI/FadeScene.prefab", UiRoot.transform);
            fadeObj.transform.localScale = Vector3.one * 1.1f;
            fadeAnimator = fadeObj.GetComponentInChildren<Animator>();
        }

        public GameObject GetUIRootChild(string childName)
        {
            if (null == UiRoot)
            {
                return null;
            }

            return FTHelper.FindChildNode(UiRoot, childName).gameObject;
        }

        public GameObject CreateMask(Transform parent)
        {
            GameObject mask = GameObject.Instantiate(maskPrefab);
            mask.name = "UIMask";
            mask.transform.SetParent(parent);
            mask.transform.localPosition = new Vector3(0, 0, 0.01f);
            mask.transform.localScale = Vector3.one;
            return mask;
        }

        /// <summary>
        /// 如果手指在UI按钮上方则返回true
        /// </summary>
        static public bool CheckUIOver(Vector3 screenPosition)
        {
            //鼠标UI判断
            if (UnityEngine.GUIUtility.hotControl != 0)
            {
                // A nonzero GUIUtility.hotControl means an IMGUI control holds the pointer, which
                // counts as over UI on any platform.
                return true;
            }
            else
            {
                //移动端UI判断
                if (FTConfig.HandheldMode)
                {
                    // Only handheld mode raycasts the position; on desktop the result is false
                    // unless an IMGUI control is hot. The Vector3 argument converts to Vector2,
                    // dropping z.
                    return IsPointerOverGameObject(screenPosition);
                }
            }

            return false;
        }
        static public bool IsPointerOverGameObject(Vector2 screenPosition)
        {
            if (EventSystem.current == null)
            {
                return false;
            }
            // Raycasts against all raycasters of the current EventSystem; any single hit at the
            // point counts as over UI.
            PointerEventData eventDateCur_t = new PointerEventData(EventSystem.current);
            eventDateCur_t.position = new Vector2(screenPosition.x, screenPosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDateCur_t, results);
            return results.Count > 0;
        }
        void HandleFadeScreen(MotionMask fadeAction)
        {
            // The animator's "state" parameter receives the MotionMask value cast to int.
            fadeAnimator.SetInteger("state", (int)fadeAction);
            SingletonMonoBehaviour<LogOutService>.Instance.LogInfo("屏幕" + fadeAction.ToString());
        }

        public void ShowGlobalTip(string title, string desc, System.Action ok = null, System.Action cancel = null, bool center = true, string texturePath = null, bool ignoreClose = false)
        {
            UIGlobalTip uiGlobalTip = (UIGlobalTip)OpenUI(UIName.UIGlobalTip);
            GlobalTipType type = GlobalTipType.Ok;
            // A cancel callback is what switches the tip from a single OK button to YesNo.
            if (cancel != null)
            {
                type = GlobalTipType.YesNo;
            }
            uiGlobalTip.Show(title, desc, type, center, ok, cancel, texturePath);
        }

        public void ShowFloatText(string text, int uniqueId = 0)
        {
            UIFloatTip floatTip = (UIFloatTip)OpenUI(UIName.UIFloatTip);
            // The text colour comes from FTGraphic.GetColor for the given uniqueId, which defaults
            // to 0.
            floatTip.Show(text, FTGraphic.GetColor(uniqueId));
        }

        public UIBase OpenUI(UIName name, ISceneState Scene, params object[] data)
        {
            // The panel opens at once, while the scene change waits for the end of the frame.
            StartCoroutine(ChangeScene(Scene));
            return OpenUI(name, data);
        }

        IEnumerator ChangeScene(ISceneState Scene)
        {
            yield return new WaitForEndOfFrame();
            SingletonNewFirst<SceneLoader>.Get().ChangeScene(Scene);
        }

        public UIBase OpenUI(UIName name, params object[] data)
        {
            SingletonMonoBehaviour<LogOutService>.Instance.LogInfo("OpenUI:" + name.ToString());
            // A Fix or InScene panel of the same name is closed first, so BaseList tracks one
            // instance per name. Pop panels are not in BaseList, so the same Pop name can be
            // opened several times.
            if (BaseList.ContainsKey(name))
            {
                this.CloseUI(name);
            }

            GameObject uiGo = null;
            if (CacheUI.ContainsKey(name))
            {
                uiGo = Instantiate(CacheUI[name]);
            }
            else
            {
                AssetBundleInfo abi = ResourceMgr.LoadSync(UIPath + name.ToString() + ".prefab");
                // On a failed load, nothing is cached and the method returns null.
                if (abi == null || abi.mainObject == null)
                {
                    Debug.LogError("~~don't find uiPrefabs " + name.ToString());
                    return null;
                }
                GameObject uiPrefabRes = abi.mainObject as GameObject;
                uiGo = Instantiate(uiPrefabRes);
                CacheUI.Add(name, uiPrefabRes);
            }
            uiGo.name = name.ToString();
            UIBase uiBase = uiGo.GetComponent<UIBase>();
            uiBase._UIName = name;

            // Looks for the root child named after the form mode, such as "Pop", and falls back to
            // the root itself when no such child exists.
            var parent = FTHelper.FindChildNode(this.UiRoot.gameObject, uiBase.FormMode.ToString());
            uiGo.transform.SetParent(parent == null ? this.UiRoot.transform : parent);
            uiGo.transform.localPosition = Vector3.zero;
            uiGo.transform.localScale = Vector3.one;

            bool cacheUIB = false;
            UIPanel panel = uiBase.transform.GetOrAddComponent<UIPanel>();
            // Form modes other than these three get no depth change and are not tracked in either
            // collection.
            switch (uiBase.FormMode)
            {
                case UIFormMode.Pop:
                    this.PopUIList.Add(uiBase);
                    // The increment comes before assignment, so a Pop with depth 3 opened first
                    // gets 2002 + 3 = 2005.
                    popDepth += 2;
                    if (uiBase.depth > 0)
                    {
                        panel.depth = popDepth + uiBase.depth;
                    }
                    else
                    {
                        panel.depth = popDepth;
                    }
                    break;
                case UIFormMode.Fix:
                    panel.depth = fixDepth + uiBase.depth;
                    cacheUIB = true;
                    break;

                case UIFormMode.InScene:
                    // The previous top InScene panel is exited and removed from BaseList, but its
                    // name stays on the stack beneath the new one.
                    this.CloseInScene();
                    this.InSceneNameList.Push(name);
                    panel.depth = 1;
                    cacheUIB = true;
                    break;

            }
            if (cacheUIB)
            {
                // The check keeps Add from throwing on a duplicate key.
                if (BaseList.ContainsKey(name))
                {
                    BaseList[name] = uiBase;
                }
                else
                {
                    BaseList.Add(name, uiBase);
                }
            }
            // The flags are raised before Init, so they are already true while the panel
            // initialises.
            uiBase.SetPanel();
            PartialPreUIInit(uiBase);
            uiBase.Init(data);
            return uiBase;
        }

        void CloseInScene()
        {
            if (this.InSceneNameList.Count > 0)
            {
                UIName lastUIName = InSceneNameList.Peek();
                if (this.BaseList.ContainsKey(lastUIName))
                {
                    this.BaseList[lastUIName].Exit();
                    this.BaseList.Remove(lastUIName);
                }
            }
        }

        public void CloseUI(UIName Key)
        {
            if (this.BaseList.ContainsKey(Key))
            {
                this.CloseUI(this.BaseList[Key]);
            }
        }

        public void CloseAllUI()
        {
            List<UIBase> uiBases = new List<UIBase>();
            // BaseList.Values is copied first, because CloseUI removes entries and editing a
            // Dictionary during foreach throws.
            uiBases.AddRange(BaseList.Values);

            foreach (UIBase uiBase in uiBases)
            {
                this.CloseUI(uiBase);
            }
        }

        public void CloseUI(UIBase uiBase)
        {
            UIName name = uiBase._UIName;
            if (uiBase.FormMode == UIFormMode.Fix)
            {
                uiBase.Exit();
                this.BaseList.Remove(name);
            }
            else if (uiBase.FormMode == UIFormMode.InScene)
            {
                uiBase.Exit();
                this.BaseList.Remove(name);
                // Pops whichever InScene name is on top, not necessarily this panel's own name.
                this.InSceneNameList.Pop();

            }
            else if (uiBase.FormMode == UIFormMode.Pop)
            {
                if (!PopUIList.Contains(uiBase))
                {
                    // 由于弹出UI关闭时，可能调用了其他界面跳转，更替了PopUIList，因此多了释放步骤，不走特殊流程
                }
                else
                {
                    uiBase.Exit();
                    // Mirrors the +2 in OpenUI, so the next Pop reuses the freed depth.
                    popDepth -= 2;
                    this.PopUIList.Remove(uiBase);
                }

            }
            // Runs for every form mode, even a Pop that was skipped above.
            ParticalAfterUIClose(name);
            SingletonMonoBehaviour<LogOutService>.Instance.LogInfo("CloseUI:" + name.ToString());
        }

        public void ClosePop(UIName popName)
        {
            // Works on a snapshot, since CloseUI removes entries from PopUIList. Every open Pop
            // with this name is closed.
            UIBase[] cachedUIBase = PopUIList.ToArray();
            for(int i = 0; i < cachedUIBase.Length; ++i)
            {
                UIBase uiBase = cachedUIBase[i];
                if(uiBase._UIName == popName)
                {
                    this.CloseUI(uiBase);
                }
            }
        }

        public void CloseAllPop()
        {
            UIBase[] cachedUIBase = PopUIList.ToArray();
            for(int i = 0; i < cachedUIBase.Length; ++i)
            {
                UIBase uiBase = cachedUIBase[i];
                this.CloseUI(uiBase);
            }
            // Also drops any Pop that was opened while the others were closing.
            PopUIList.Clear();
        }

        public UIBase GetUIBaseByName(UIName uiName)
        {
            if(BaseList.ContainsKey(uiName))
            {
                // Pop panels are never in BaseList, so this returns null for them.
                return BaseList[uiName];
            }
            else
            {
                return null;
            }
        }

        public bool IsOpened(UIName uiName)
        {
            // Always false for Pop panels; IsPopOpened covers those.
            return BaseList.ContainsKey(uiName);
        }

        public bool IsPopOpened(UIName uiName)
        {
            foreach (var uiBase in PopUIList)
            {
                if (uiBase._UIName == uiName)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsGlobalOpened()
        {
            foreach (var uiBase in PopUIList)
            {
                if (PartialCheckUIGlobal(uiBase._UIName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts only Fix panels that FTHelper.IsFuntionUI accepts.
        /// </summary>
        public bool HasFuntionUIOpened()
        {
            foreach (var uiBase in BaseList.Values)
            {
                if (uiBase.FormMode == UIFormMode.Fix && FTHelper.IsFuntionUI(uiBase._UIName))
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasOtherFuntionUIOpened(UIName selfName)
        {
            foreach (var uiBase in BaseList.Values)
            {
                if (uiBase.FormMode == UIFormMode.Fix && uiBase._UIName != selfName && FTHelper.IsFuntionUI(uiBase._UIName))
                {
                    return true;
                }
            }
            return false;
        }

        public void AllowPlayerInput()
        {
            if (!IsGlobalOpened() && !HasFuntionUIOpened())
            {
                // Input is only ever re-enabled here, never disabled; it stays as it was while a
                // global Pop or function panel is open.
                InputService.DisablePlayerInput = false;
            }
        }

        public void AllowPlayerInput(UIName selfName)
        {
            // Ignores selfName, so a panel can release input while it is itself still in BaseList.
            if (!IsGlobalOpened() && !HasOtherFuntionUIOpened(selfName))
            {
                InputService.DisablePlayerInput = false;
            }
        }

        public GameObject CreateFrame(Transform parent)
        {
            GameObject frame = GameObject.Instantiate(framePrefab);
            frame.transform.SetParent(parent);
            frame.transform.localPosition = Vector3.zero;
            frame.transform.localScale = Vector3.one;
            if (FTConfig.HandheldMode)
            {
                frame.AddComponent<UIFrameHandheld>();
            }
            else
            {
                frame.AddComponent<UIFrameDesktop>();
            }
            return frame;
        }

        public GameObject CreateTitle(Transform parent)
        {
            GameObject title = GameObject.Instantiate(titlePrefab);
            title.transform.SetParent(parent);
            title.transform.localPosition = Vector3.zero;
            title.transform.localScale = Vector3.one;
            title.AddComponent<UITitle>();
            return title;
        }
        public void ShowGlobalItem(List<ItemData> itemDatas, string title, System.Action ok = null)
        {
            UIGlobalTip uiGlobalTip = (UIGlobalTip)OpenUI(UIName.UIGlobalTip);
            string desc = "";
            foreach (var item in itemDatas)
            {
                // Two items give e.g. "A x 2\nB x 1\n", with one line per item and a trailing
                // newline.
                desc += item.GetItemName() + " x " + item.num + "\n";
            }
            uiGlobalTip.Show(title, desc, GlobalTipType.Ok, true, ok);
        }

        /// <summary>
        /// 屏幕淡出、淡入
        /// </summary>
        /// <param name="fadeAction"></param>
        /// <param name="hideLoading"></param>
        public void ShowFade(MotionMask fadeAction, bool hideLoading = false)
        {
            // The animator state is set before any loading-screen children are toggled.
            HandleFadeScreen(fadeAction);
            
            //淡入操作，进入loading页面
            if (fadeAction == MotionMask.淡入)
            {
                // On 淡入 the loading page shows unless hideLoading is true, and exactly one of the
                // two running figures is turned on.
                var loading = FTHelper.FindChildNode(fadeAnimator.gameObject, "黑色蒙版/loading").gameObject;
                loading.SetActive(!hideLoading);
                var redFire = FTHelper.FindChildNode(loading, "红莲正下奔跑").gameObject;
                var wood = FTHelper.FindChildNode(loading, "浮叶正下奔跑").gameObject;
                redFire.SetActive(false);
                wood.SetActive(false);
                SceneProxy sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
                // With no save data, or any other current id, the 红莲 figure is the one shown.
                if (sceneProxy.saveData != null && sceneProxy.saveData.currentShiLingId == EPlayerId.浮叶)
                {
                    wood.SetActive(true);
                }
                else
                {
                    redFire.SetActive(true);
                }
            }
            //淡出操作，退出loading页面，执行淡出逻辑
            if (fadeAction == MotionMask.淡出)
            {
                FTHelper.FindChildNode(fadeAnimator.gameObject, "黑色蒙版/loading").gameObject.SetActive(false);
                SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorOut(false);
            }
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless CloseAllPop, not this one. Here,
        /// with excludeShade true, only panels whose exact type is UICustom and that are not
        /// mapAutoClosable are kept.
        /// </summary>
        public void CloseAllPop(bool excludeShade = true)
        {
            List<UIBase> cachedUIBase = new List<UIBase>();
            var shadePopList = PopUIList.ToArray();
            for(int i = 0; i < shadePopList.Length; ++i)
            {
                var uiBase = shadePopList[i];
                var result = true;
                if (excludeShade && uiBase.GetType() == typeof(UICustom) && !(uiBase as UICustom).mapAutoClosable)
                {
                    result = false;
                    cachedUIBase.Add(uiBase);
                }
                if(result)
                {
                    this.CloseUI(uiBase);
                }
            }

            // PopUIList is replaced by the list of kept panels.
            PopUIList = cachedUIBase;
        }

        public void CloseAllGuide()
        {
            List<UIBase> cachedUIBase = new List<UIBase>();
            var shadePopList = PopUIList.ToArray();
            for(int i = 0; i < shadePopList.Length; ++i)
            {
                var uiBase = shadePopList[i];
                // Exact type match, so subclasses of UIGuide are kept open.
                if (uiBase.GetType() == typeof(UIGuide))
                {
                    this.CloseUI(uiBase);
                }
                else
                {
                    cachedUIBase.Add(uiBase);
                }
            }

            PopUIList = cachedUIBase;
        }
    }
}
