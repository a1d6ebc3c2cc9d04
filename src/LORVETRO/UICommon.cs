/*
 * Base Unity UI panel that gives subclasses gamepad and mouse navigation over a grid of
 * UIInteractive elements. InteractiveUIInit places each element in interactiveUIMap by its x and y
 * and picks a starting element. InputKey turns stick or d-pad input into one direction at a time
 * with an accelerating repeat delay, and the direction search methods propose the next cell.
 * HandleUIInteractive then selects that cell by ending the old element's pick-on and starting the
 * new one's. The Register methods bind element events by method name to the handlers here, which
 * all lead into UIFocus for the visual state. Init runs the key-tip setup and then a handheld or
 * desktop hook; the remaining methods are button-state, animation and prefab helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 正常通用处理写在redirectVariable中，向外提供的方法写在UICommon
    /// </summary>
    public partial class UICommon : MonoBehaviour
    {
        /// <summary>
        /// Number of InputKey calls an axis must stay held beyond the current one before the next
        /// move. It is 0 after both axes go idle, so a fresh press moves on its first call, and
        /// ResetTimeCount raises it after each move.
        /// </summary>
        private int JoystickCrossCount;

        public SceneProxy sceneProxy;

        /// <summary>
        /// Elements that take part in navigation; InteractiveUIInit replaces this array and
        /// rebuilds interactiveUIMap from it.
        /// </summary>
        [Header("可交互UI")] public UIInteractive[] interactives;

        /// <summary>
        /// 此UI中点中的元素
        /// </summary>
        public UIInteractive nowUIInteractive;


        /// <summary>
        /// When true, InitTip skips the key tip and adapterTip keeps whatever was set before.
        /// </summary>
        protected bool ignoreAdapterTip = false;
        public UIName _UIName { get; set; }
        public AdapterTip adapterTip { get; set; }

        /// <summary>
        /// Stops FocusBg from recolouring labels and sprites in handheld mode; the pick-on nodes
        /// are still shown and hidden.
        /// </summary>
        protected bool forbiddenSettingBgPickOnColor;
        /// <summary>
        /// Chooses how a direction search goes on when no explicit link is set. 严格 returns only the
        /// adjacent cell, 宽松 keeps searching outward, and any other value makes the search return
        /// null.
        /// </summary>
        protected EInteractiveSwitchType interactiveSwitchType;
        /// <summary>
        /// These two flags make InputKey read the stick or the d-pad as 0, so that source can
        /// neither move the selection nor keep a repeat going.
        /// </summary>
        protected bool forbiddenJoystickMove = false;
        protected bool forbiddenCrossMove = false;

        /// <summary>
        /// Subscribes to language changes. OnDestroy removes the handler with a fresh delegate of
        /// the same target and method, which C# treats as equal, so the two must stay matched.
        /// </summary>
        private void Awake()
        {
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            LocalizationService.onLanguageChanged +=
                new LocalizationService.OnLanguageChanged(OnLanguageChanged);
        }

        private void OnDestroy()
        {
            LocalizationService.onLanguageChanged -=
                new LocalizationService.OnLanguageChanged(OnLanguageChanged);
        }

        /// <summary>
        /// Runs InitTip first and then exactly one of the two mode hooks, chosen by
        /// FTConfig.HandheldMode; data is passed nowhere here and is left to overrides.
        /// </summary>
        public virtual void Init(params object[] data)
        {
            InitTip();
            if (FTConfig.HandheldMode)
            {
                InitHandheld();
            }
            else
            {
                InitDesktop();
            }
        }

        protected virtual void OnLanguageChanged()
        {
        }

        protected virtual void InitTip()
        {
            if (!ignoreAdapterTip)
            {
                // The tip is looked up under this panel's GameObject and keyed by the string form
                // of _UIName.
                adapterTip = InitAdapterTip(gameObject, _UIName.ToString());
            }
        }

        protected virtual void InitHandheld()
        {
        }

        protected virtual void InitDesktop()
        {
        }

        public AdapterTip InitAdapterTip(GameObject parentGo, string uiName)
        {
            // Finds the child node named 按键提示 and initialises it only once. A tip already marked
            // inited is returned as is, so its return button is not bound a second time.
            var adapterTip = FTHelper.FindChildNodeComponent<AdapterTip>(parentGo, "按键提示");
            if (adapterTip && !adapterTip.inited)
            {
                adapterTip.Init(uiName, 25, 25);
                //当窗口返回进行绑定
                if (FTConfig.MobileMode && adapterTip.returnGo)
                {
                    // In mobile mode the return button shows press focus and, on release, calls a
                    // method named Close on this component. Its GameObject argument is filled only
                    // if Close declares a parameter.
                    var go = adapterTip.returnGo.gameObject;
                    RegisterPress(go);
                    RegisterRelease(go, "Close");
                }
            }

            return adapterTip;
        }

        /// <summary>
        /// Assigns rather than adds the click handler of the named child, so any earlier onClick on
        /// that object is replaced, and returns the child.
        /// </summary>
        protected GameObject RigisterButtonObjectEvent(string buttonName,
            UIEventListener.VoidDelegate delHandle)
        {
            GameObject buttonObject =
                FTHelper.FindChildNode(gameObject, buttonName).gameObject;
            if (buttonObject != null)
            {
                UIEventListener.Get(buttonObject).onClick = delHandle;
            }

            if (null == buttonObject)
                STLogger.LogError("error");
            return buttonObject;
        }

        #region 可交互UI

        /// <summary>
        /// 手柄操作检测
        /// </summary>
        protected void InputKey()
        {
            // Each call counts how long each axis has been held past its dead zone, checking the
            // stick first and then the d-pad, and moves once the count exceeds JoystickCrossCount.
            // A move resets that axis counter and sets a new, shorter delay through
            // ResetTimeCount, so holding a direction repeats faster until the floor is reached.
            var direction = EDirection.None;
            var joystickH = forbiddenJoystickMove ? 0 : InputService.GetMoveH();
            var joystickV = forbiddenJoystickMove ? 0 : InputService.GetMoveV();
            var crossH = forbiddenCrossMove ? 0 : HandleInput.GetCrossX();
            var crossV = forbiddenCrossMove ? 0 : HandleInput.GetCrossY();

            // Each axis counts up while the stick or the d-pad is past its threshold, and drops to
            // 0 on the first call where both are inside.
            if (Math.Abs(joystickH) > JoystickThreasholdX)
                timeCountX++;
            else if (Math.Abs(crossH) > CrossThreasholdX)
                timeCountX++;
            else timeCountX = 0;

            if (Math.Abs(joystickV) > JoystickThreasholdY)
                timeCountY++;
            else if (Math.Abs(crossV) > CrossThreasholdY)
                timeCountY++;
            else timeCountY = 0;

            // Both axes idle: the next press moves at once, and repeats start again from the
            // slowest speed.
            if (timeCountX == 0 && timeCountY == 0)
            {
                JoystickCrossCount = 0;
                //手柄上移的时间要重置，不然移动会很卡
                JoystickCrossSpeedUp = 1;
                return;
            }

            var subX = 0f;
            var subY = 0f;

            // Negative values are tested first, so a stick and d-pad pushed opposite ways move
            // left. subX picks the d-pad rate whenever the d-pad reads non-zero, even below its
            // threshold.
            if (timeCountX > JoystickCrossCount)
            {
                subX = crossH != 0 ? CrossReduceRate : JoystickReduceRate;
                if (joystickH < 0 || crossH < 0)
                {
                    direction = EDirection.向左;
                }
                else if (joystickH > 0 || crossH > 0)
                {
                    direction = EDirection.向右;
                }
            }

            // Y is evaluated after X, so when both axes fire on the same call the vertical
            // direction overwrites the horizontal one and only one move happens. Positive vertical
            // input means 向上.
            if (timeCountY > JoystickCrossCount)
            {
                subY = crossV != 0 ? CrossReduceRate : JoystickReduceRate;
                if (joystickV < 0 || crossV < 0)
                {
                    direction = EDirection.向下;
                }
                else if (joystickV > 0 || crossV > 0)
                {
                    direction = EDirection.向上;
                }
            }

            // Runs even when no axis fired this call; direction is then None and
            // HandleUIInteractive returns without change.
            HandleUIInteractive(direction);

            // Only the axis that moved restarts its count; the other keeps accumulating.
            if (subX > 0)
                timeCountX = 0;

            if (subY > 0)
                timeCountY = 0;

            // The larger rate sets the next delay; with both rates at 3 the choice does not change
            // the result.
            float sub = subX > subY ? subX : subY;

            if (sub > 0)
            {
                ResetTimeCount(sub);
            }
        }

        /// <summary>
        /// Shortens the repeat delay. The speed factor drops by JoystickCrossSpeedReduce and is
        /// held at JoystickCrossSpeedMin, then the delay becomes base count × ratio × factor,
        /// rounded. With a base count of 10 and ratio 3, successive moves wait 24, 18, 12 and then
        /// 6 calls for as long as the direction is held.
        /// </summary>
        private void ResetTimeCount(float ratio)
        {
            if (JoystickCrossSpeedUp > JoystickCrossSpeedMin)
            {
                JoystickCrossSpeedUp -= JoystickCrossSpeedReduce;
            }

            // A step that overshoots below the minimum is clamped back up to it.
            if (JoystickCrossSpeedUp < JoystickCrossSpeedMin)
            {
                JoystickCrossSpeedUp = JoystickCrossSpeedMin;
            }

            JoystickCrossCount =
                Mathf.RoundToInt(FTConfig.GetJoystickCrossCount() * ratio * JoystickCrossSpeedUp);
        }

        #endregion

        #region UI事件注册

        /// <summary>
        /// Gives an element everything: gamepad pick, end-pick and use handlers, plus mouse click
        /// and hover on its GameObject.
        /// </summary>
        public void RegisterAllEvent(UIInteractive item)
        {
            RegisterHandleEvent(item);
            RegisterMouseEvent(item.gameObject);
        }

        public void RegisterMouseEvent(GameObject item)
        {
            RegisterClick(item);
            RegisterMouseHover(item);
        }

        public void RegisterMouseHover(GameObject item)
        {
            RegisterMouseHoverOver(item);
            RegisterMouseHoverOut(item);
        }

        /// <summary>
        /// Click plus press and release focus; unlike RegisterMouseEvent it adds no hover handlers.
        /// </summary>
        public void RegisterClickPress(GameObject item)
        {
            RegisterClick(item);
            RegisterPress(item);
            RegisterRelease(item);
        }

        public void RegisterHandleEvent(UIInteractive item)
        {
            RegisterHandlePick(item);
            RegisterHandleTrigger(item);
        }

        /// <summary>
        /// use is assigned, not added, so it replaces any earlier handler. The first parameter is
        /// set to the element's GameObject, which is the argument Trigger receives.
        /// </summary>
        public void RegisterHandleTrigger(UIInteractive item)
        {
            var del = new EventDelegate(this, nameof(Trigger));
            del.parameters[0].obj = item.gameObject;
            item.use = del;
        }

        /// <summary>
        /// Binds pick-on to PickOn and the end of pick-on to EndPickOn, each with the element's
        /// GameObject as argument; both assignments replace earlier delegates.
        /// </summary>
        public void RegisterHandlePick(UIInteractive item)
        {
            var del = new EventDelegate(this, nameof(PickOn));
            del.parameters[0].obj = item.gameObject;
            item.pitchOn = del;
            var endDel = new EventDelegate(this, nameof(EndPickOn));
            endDel.parameters[0].obj = item.gameObject;
            item.endPitchOn = endDel;
        }

        /// <summary>
        /// The Register methods below share one pattern: make sure a UIEventTrigger exists on the
        /// object, build a delegate by method name, and append it to one event list. methodname
        /// defaults to this class's handler, monoTarget sends the call to another component, and
        /// methodObj replaces the GameObject passed as argument.
        /// </summary>
        public void RegisterMouseHoverOver(GameObject itemGo,
            string methodname = nameof(UIHoverOver), MonoBehaviour monoTarget = null, GameObject methodObj = null)
        {
            var eventTrigger = itemGo.transform.GetOrAddComponent<UIEventTrigger>();
            var del = GetEventDelegate(itemGo, methodname, monoTarget, methodObj);
            EventDelegate.Add(eventTrigger.onHoverOver, del);
        }

        public void RegisterMouseHoverOut(GameObject itemGo,
            string methodname = nameof(UIHoverOut), MonoBehaviour monoTarget = null, GameObject methodObj = null)
        {
            var eventTrigger = itemGo.transform.GetOrAddComponent<UIEventTrigger>();
            var del = GetEventDelegate(itemGo, methodname, monoTarget, methodObj);
            EventDelegate.Add(eventTrigger.onHoverOut, del);
        }

        public void RegisterClick(GameObject itemGo,
            string methodname = nameof(UIClick), MonoBehaviour monoTarget = null, GameObject methodObj = null)
        {
            var eventTrigger = itemGo.transform.GetOrAddComponent<UIEventTrigger>();
            var del = GetEventDelegate(itemGo, methodname, monoTarget, methodObj);
            EventDelegate.Add(eventTrigger.onClick, del);
        }

        public void RegisterPress(GameObject itemGo, string methodname = nameof(UIPress),
            MonoBehaviour monoTarget = null, GameObject methodObj = null)
        {
            var eventTrigger = itemGo.transform.GetOrAddComponent<UIEventTrigger>();
            var del = GetEventDelegate(itemGo, methodname, monoTarget, methodObj);
            EventDelegate.Add(eventTrigger.onPress, del);
        }

        public void RegisterRelease(GameObject itemGo, string methodname = nameof(UIRelease),
            MonoBehaviour monoTarget = null, GameObject methodObj = null)
        {
            var eventTrigger = itemGo.transform.GetOrAddComponent<UIEventTrigger>();
            var del = GetEventDelegate(itemGo, methodname, monoTarget, methodObj);
            EventDelegate.Add(eventTrigger.onRelease, del);
        }

        /// <summary>
        /// The defaults here point at methods named UIDragOver and UIDragOut on the target.
        /// </summary>
        public void RegisterDragOver(GameObject itemGo, string methodname = "UIDragOver",
            MonoBehaviour monoTarget = null, GameObject methodObj = null)
        {
            var eventTrigger = itemGo.transform.GetOrAddComponent<UIEventTrigger>();
            var del = GetEventDelegate(itemGo, methodname, monoTarget, methodObj);
            EventDelegate.Add(eventTrigger.onDragOver, del);
        }

        public void RegisterDragOut(GameObject itemGo, string methodname = "UIDragOut",
            MonoBehaviour monoTarget = null, GameObject methodObj = null)
        {
            var eventTrigger = itemGo.transform.GetOrAddComponent<UIEventTrigger>();
            var del = GetEventDelegate(itemGo, methodname, monoTarget, methodObj);
            EventDelegate.Add(eventTrigger.onDragOut, del);
        }

        /// <summary>
        /// Resolves methodname on monoTarget, or on this component when none is given. It fills
        /// only the first parameter, with methodObj if given and otherwise the object the event is
        /// registered on; methods with no parameters get nothing filled.
        /// </summary>
        private EventDelegate GetEventDelegate(GameObject itemGo, string methodname, MonoBehaviour monoTarget,
            GameObject methodObj)
        {
            EventDelegate del = new EventDelegate(monoTarget == null ? this : monoTarget, methodname);
            if (del.parameters != null && del.parameters.Length > 0)
            {
                del.parameters[0].obj = methodObj == null ? itemGo : methodObj;
            }

            return del;
        }

        #endregion

        #region UI响应的方法

        //抓住
        public virtual void PickOn(GameObject obj)
        {
            // Gamepad pick-on: UIFocus with pickOn true, which also drives the pick-on background
            // and scale.
            this.UIFocus(obj, true, true);
        }

        //结束抓住
        public virtual void EndPickOn(GameObject obj)
        {
            this.UIFocus(obj, false, true);
        }

        /// <summary>
        /// Clicks only through a UIFTButton that has a trigger set; other objects ignore both the
        /// gamepad use and the mouse click here.
        /// </summary>
        public virtual void Trigger(GameObject obj)
        {
            UIFTButton uiButton = obj.GetComponent<UIFTButton>();
            if (uiButton != null && uiButton.trigger != null)
            {
                uiButton.Click();
            }
        }

        public virtual void UIHoverOver(GameObject obj)
        {
            var ui = obj.GetComponent<UIInteractive>();
            // Hover is ignored on the element the gamepad currently holds, so moving the mouse
            // across or off it leaves its pick-on look unchanged. Objects without UIInteractive
            // always react.
            if (ui == null || nowUIInteractive != ui)
                this.UIFocus(obj, true, false);
        }

        public virtual void UIHoverOut(GameObject obj)
        {
            var ui = obj.GetComponent<UIInteractive>();
            if (ui == null || nowUIInteractive != ui)
                this.UIFocus(obj, false, false);
        }

        public virtual void UIClick(GameObject obj)
        {
            // A click first moves the selection to the clicked element, with the selection sound,
            // then triggers it. A click rejected by CheckClickEffective does neither.
            if (!CheckClickEffective())
                return;
            UIInteractive ui = obj.GetComponent<UIInteractive>();
            if (ui != null)
            {
                HandleUIInteractive(ui);
            }

            Trigger(obj);
        }

        /// <summary>
        /// Press and release toggle the mouse-style focus (pickOn false) and leave the selection
        /// unchanged.
        /// </summary>
        public virtual void UIPress(GameObject obj)
        {
            this.UIFocus(obj, true, false);
        }

        public virtual void UIRelease(GameObject obj)
        {
            this.UIFocus(obj, false, false);
        }

        #endregion

        #region 手柄抓住的图片

        /// <summary>
        /// A UIFocus component on the object takes over entirely, and the default effects below are
        /// skipped. Otherwise label colour, sprite material and scale are updated; in pick-on mode
        /// the background nodes are updated first.
        /// </summary>
        public virtual void UIFocus(GameObject obj, bool isFocus = true, bool pickOn = false)
        {
            UIFocus uiFocus = obj.GetComponent<UIFocus>();
            if (uiFocus)
            {
                uiFocus.FocusOn(isFocus, pickOn);
                return;
            }

            if (pickOn)
            {
                FocusBg(obj, isFocus);
            }

            FocusLabel(obj, isFocus, pickOn);
            FocusSprite(obj, isFocus, pickOn);
            FocusScale(obj, isFocus, pickOn);
        }

        public virtual void FocusBg(GameObject obj, bool isFocus)
        {
            // Shows or hides the optional child nodes arrowPickOn and bgPickOn. The colour changes
            // below happen only in handheld mode and only when bgPickOn exists.
            var arrowPickOn = FTHelper.FindChildNode(obj, "arrowPickOn");
            if (arrowPickOn)
                arrowPickOn.gameObject.SetActive(isFocus);

            var bgPickOn = FTHelper.FindChildNode(obj, "bgPickOn");
            if (bgPickOn)
            {
                bgPickOn.gameObject.SetActive(isFocus);

                if (FTConfig.HandheldMode && !forbiddenSettingBgPickOnColor)
                {
                    // Only labels and sprites whose current colour FTConfig accepts as changeable
                    // are recoloured, which keeps specially coloured ones as they are. The
                    // background sprite itself and sprites tagged IgnoreFocus are skipped.
                    var labelColor = isFocus ? FTConfig.uiPickOnColor : FTConfig.uiLabelNormalColor;
                    var labels = obj.GetComponentsInChildren<UILabel>();
                    foreach (var l in labels)
                    {
                        if (FTConfig.CheckLabelColorChangeable(l.color))
                        {
                            l.color = labelColor;
                        }
                    }

                    var iconColor = isFocus ? FTConfig.uiIconFocusColor : FTConfig.uiIconNormalColor;
                    var sprites = obj.GetComponentsInChildren<UISprite>();
                    foreach (var s in sprites)
                    {
                        if (s.transform == bgPickOn) continue;
                        if (s.CompareTag("IgnoreFocus")) continue;
                        if (FTConfig.CheckIconColorChangeable(s.color))
                        {
                            s.color = iconColor;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only pick-on focus scales. The scale is set only when the x scale is exactly 1 on focus
        /// or exactly customFocusScale on unfocus, so repeated calls do not compound and objects at
        /// any other scale are left alone. With customFocusScale 1.1, focus turns 1 into 1.1, a
        /// second focus leaves 1.1, and unfocus returns to 1.
        /// </summary>
        protected virtual void FocusScale(GameObject obj, bool isFocus, bool pickOn = false)
        {
            if (pickOn)
            {
                var s = isFocus ? customFocusScale : 1;
                var scale = obj.transform.localScale.x;
                if ((isFocus && scale == 1) || (!isFocus && scale == customFocusScale))
                {
                    obj.transform.localScale = Vector3.one * s;
                }
            }
        }

        /// <summary>
        /// Swaps only labels that currently carry the focus or normal colour, so labels in any
        /// other colour keep it; pickOn is not used.
        /// </summary>
        public virtual void FocusLabel(GameObject obj, bool isFocus, bool pickOn = false)
        {
            var color = isFocus ? FTConfig.uiLabelFocusColor : FTConfig.uiLabelNormalColor;
            var labels = obj.GetComponentsInChildren<UILabel>();
            foreach (var l in labels)
            {
                if (l.color == FTConfig.uiLabelFocusColor || l.color == FTConfig.uiLabelNormalColor)
                {
                    l.color = color;
                }
            }
        }

        protected virtual void FocusSprite(GameObject obj, bool isFocus, bool pickOn = false)
        {
            // Focusing with the mouse applies UIService.matFocus to the object's sprites and
            // textures; gamepad pick-on and every unfocus set the material to null.
            Material mat =
                pickOn
                    ? null
                    : UIService
                        .matFocus; //for bug#9505 手柄压住一个可跳转选项时，鼠标不会移过来；恢复当前选项的UI抓住效果时，必须使用白色材质恢复。
            var ft = isFocus ? mat : null;
            FTHelper.SetUIWidgetMaterial<UISprite>(obj, ft);
            FTHelper.SetUIWidgetMaterial<UITexture>(obj, ft);
        }

        #endregion

        #region 是否激活按钮

        /// <summary>
        /// Enables or disables a button: first the collider when setCollider is true, then the
        /// disabled materials and label colour. A BoxCollider2D is expected on btn when setCollider
        /// is true.
        /// </summary>
        public void ActiveButton(GameObject btn, bool flag, bool setCollider = true)
        {
            if (flag)
            {
                if (setCollider)
                    btn.GetComponent<BoxCollider2D>().enabled = true;
                DisableSprite(btn, false);
                DisableLabel(btn, false);
            }
            else
            {
                if (setCollider)
                    btn.GetComponent<BoxCollider2D>().enabled = false;
                DisableSprite(btn, true);
                DisableLabel(btn, true);
            }
        }

        public void AnimaButton(GameObject btn, Action callBack = null)
        {
            if (btn == null)
                return;
            StartCoroutine(IEAnimaButton(btn, callBack));
        }

        /// <summary>
        /// Shows the pick-on look for two frames, then removes it and runs callBack. Unity stops
        /// coroutines when this component's GameObject is deactivated or destroyed, in which case
        /// the focus stays on and callBack never runs.
        /// </summary>
        IEnumerator IEAnimaButton(GameObject btn, Action callBack = null)
        {
            this.UIFocus(btn, true, true);
            for (int count = 0; count < 2; count++)
            {
                yield return null;
            }

            this.UIFocus(btn, false, true);
            callBack?.Invoke();
        }

        public void AnimaClick(GameObject btn, Action callBack)
        {
            if (btn == null)
                return;
            StartCoroutine(IEAnimaClick(btn, callBack));
        }

        /// <summary>
        /// Waits two frames and runs callBack with no visual change; the same deactivation rule
        /// applies.
        /// </summary>
        IEnumerator IEAnimaClick(GameObject btn, Action callBack)
        {
            for (int count = 0; count < 2; count++)
            {
                yield return null;
            }

            callBack?.Invoke();
        }

        /// <summary>
        /// isReset true applies the disabled materials, the icon material to sprites and the
        /// background material to textures; false sets both to null. ignoreTag is passed to the
        /// helper for both widget types.
        /// </summary>
        public void DisableSprite(GameObject obj, bool isReset, string ignoreTag = null)
        {
            Material mat = isReset ? UIService.matBgDisable : null;
            Material matIcon = isReset ? UIService.matIconDisable : null;
            FTHelper.SetUIWidgetMaterial<UISprite>(obj, matIcon, ignoreTag);
            FTHelper.SetUIWidgetMaterial<UITexture>(obj, mat, ignoreTag);
        }

        /// <summary>
        /// Sets every label under obj to the disabled colour, or back to the normal label colour.
        /// </summary>
        public void DisableLabel(GameObject obj, bool isReset, string ignoreTag = null)
        {
            var color = isReset ? FTConfig.uiDisableColor : FTConfig.uiLabelNormalColor;
            FTHelper.SetUIWidgetColor<UILabel>(obj, color);
        }

        /// <summary>
        /// Desktop variant using FTConfig's desktop disabled and normal colours.
        /// </summary>
        public void DisableWindowLabel(GameObject obj, bool isDisable)
        {
            var color = isDisable ? FTConfig.uiDesktopDisableColor : FTConfig.uiDesktopNormalColor;
            FTHelper.SetUIWidgetColor<UILabel>(obj, color);
        }

        #endregion

        /// <summary>
        /// In handheld mode every click counts. On desktop a click counts only when the touch ID is
        /// -1, which NGUI reports for the left mouse button, and FTConfig.ActiveHandler(false) is
        /// called before returning true.
        /// </summary>
        public bool CheckClickEffective()
        {
            if (FTConfig.HandheldMode)
            {
                return true;
            }
            else
            {
                bool effective = UICamera.currentTouchID == -1;
                if (effective)
                {
                    FTConfig.ActiveHandler(false);
                }

                return effective;
            }
        }


        #region 手柄调用可交互UI

        /// <summary>
        /// List overload; focus defaults to true here, while the array overload requires it.
        /// </summary>
        public void InteractiveUIInit(List<UIInteractive> list, bool focus = true)
        {
            InteractiveUIInit(list.ToArray(), focus);
        }

        public void InteractiveUIInit(UIInteractive[] arr, bool focus)
        {
            // Ends the pick-on of the current element before the grid is replaced; the old map is
            // cleared only in this case.
            if (nowUIInteractive != null)
            {
                nowUIInteractive.EndPitchOn();
                nowUIInteractive = null;
                Array.Clear(interactiveUIMap, 0, interactiveUIMap.Length);
            }

            interactives = arr;
            // With no elements nothing is selected, and the method returns before building a new
            // map.
            if (interactives == null || interactives.Length == 0)
            {
                interactiveUIMap.Clone();
                nowUIInteractive = null;
                return;
            }

            // The map is sized to the largest x and y plus one: elements at (0,0) and (2,1) give a
            // 3×2 map with the other cells empty. When several elements are marked defaultFocus,
            // the last one in the array wins.
            var x = 0; //扩容
            var y = 0;
            UIInteractive dft = null;
            foreach (var ui in interactives)
            {
                var newx = ui.x + 1;
                var newy = ui.y + 1;
                if (x < newx)
                {
                    x = newx;
                }

                if (y < newy)
                {
                    y = newy;
                }

                if (ui.defaultFocus)
                {
                    dft = ui;
                }
            }

            interactiveUIMap = new UIInteractive[x, y];
            var length = interactives.Length;
            for (int i = 0; i < length; i++)
            {
                // An element sharing a cell with an earlier one overwrites it.
                interactiveUIMap[interactives[i].x, interactives[i].y] = interactives[i];
            }

            if (focus)
            {
                if (dft) //如果有默认的先使用
                {
                    SetNowUIInteractive(dft);
                    return;
                }

                // Without a default, the first filled cell is chosen by scanning row by row (y)
                // and, within a row, from left to right (x).
                for (var j = 0; j < interactiveUIMap.GetLength(1); j++)
                {
                    for (var k = 0; k < interactiveUIMap.GetLength(0); k++)
                    {
                        if (interactiveUIMap[k, j] != null)
                        {
                            SetNowUIInteractive(interactiveUIMap[k, j]); //使用第一个可交互的UI
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks interactive as selected and calls PitchOn. It does not end the previous element,
        /// so callers must call EndPitchOn on it first. Passing null clears the selection with no
        /// effect, and hasAudio plays a sound effect.
        /// </summary>
        public void SetNowUIInteractive(UIInteractive interactive, bool hasAudio = false)
        {
            nowUIInteractive = interactive;
            if (nowUIInteractive != null)
            {
                nowUIInteractive.PitchOn();
                if (hasAudio)
                {
                    SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(310u, 1,
                        false,
                        EAudioType.音效);
                }
            }
        }

        protected virtual UIInteractive HandleUIInteractive(EDirection direction)
        {
            // Each direction helper only proposes a candidate. HandleUIInteractive applies it, and
            // the current selection is returned whether or not it changed.
            if (direction == EDirection.None || interactiveUIMap == null) return null;
            UIInteractive interactive;
            switch (direction)
            {
                case EDirection.向上:
                    interactive = UIInteractiveUp();
                    break;
                case EDirection.向左:
                    interactive = UIInteractiveLeft();
                    break;
                case EDirection.向下:
                    interactive = UIInteractiveDown();
                    break;
                case EDirection.向右:
                    interactive = UIInteractiveRight();
                    break;
                default:
                    interactive = null;
                    break;
            }

            HandleUIInteractive(interactive);
            return nowUIInteractive;
        }

        public virtual void HandleUIInteractive(UIInteractive uIInteractive)
        {
            // A null, inactive (by its own activeSelf flag) or disabled candidate is ignored, so
            // an inactive element in the grid blocks movement in that direction. Choosing the
            // current element again does nothing, not even the sound.
            if (uIInteractive != null && uIInteractive.gameObject.activeSelf && uIInteractive.enabled)
            {
                if (nowUIInteractive != null)
                {
                    if (uIInteractive == nowUIInteractive)
                        return;
                    nowUIInteractive.EndPitchOn();
                }

                SetNowUIInteractive(uIInteractive, true);
            }
        }

        /// <summary>
        /// Finds the element to the left. With no selection it returns the default one, and an
        /// explicit left link wins. Otherwise it uses the column at x - 1, returning null past
        /// column 0.
        /// </summary>
        private UIInteractive UIInteractiveLeft()
        {
            if (!nowUIInteractive)
            {
                return GetDefaultInteractive();
            }

            if (nowUIInteractive.left)
            {
                return nowUIInteractive.left;
            }

            int x = nowUIInteractive.x - 1;
            if (x < 0) return null;
            else if (interactiveSwitchType == EInteractiveSwitchType.严格)
            {
                return interactiveUIMap[x, nowUIInteractive.y];
            }
            else if (interactiveSwitchType == EInteractiveSwitchType.宽松)
            {
                // 宽松 first scans the whole row to the left, nearest first. If the row is empty, it
                // walks columns leftward from x and, within each column, checks rows at growing
                // distance, above (smaller y) before below. From (3,2) with row 2 empty to the
                // left, it tries (2,2), then (2,1), (2,3), (2,0), (2,4) and so on before moving to
                // column 1.
                int _x = 0;
                int ny = nowUIInteractive.y;
                int ymax = interactiveUIMap.GetLength(1);
                for (int i = x; i >= 0; i--)
                {
                    if (interactiveUIMap[i, ny] != null)
                    {
                        return interactiveUIMap[i, ny];
                    }
                }

                while ((x - _x) >= 0) //左边没找到，向横竖扩展寻找
                {
                    for (int _y = 0; _y < ymax; _y++)
                    {
                        int newY = ny - _y;
                        int newY1 = ny + _y;
                        int newX = x - _x;
                        if (newY >= 0 && interactiveUIMap[newX, newY] != null)
                        {
                            return interactiveUIMap[newX, newY];
                        }

                        if (newY1 < ymax && interactiveUIMap[newX, newY1] != null)
                        {
                            return interactiveUIMap[newX, newY1];
                        }
                    }

                    _x++;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of UIInteractiveLeft toward larger x, returning null when x + 1 reaches the map
        /// width. 宽松 scans the row rightward, then columns rightward, checking rows above before
        /// below.
        /// </summary>
        private UIInteractive UIInteractiveRight()
        {
            if (!nowUIInteractive)
            {
                return GetDefaultInteractive();
            }

            if (nowUIInteractive.right)
            {
                return nowUIInteractive.right;
            }

            int x = nowUIInteractive.x + 1;
            var xmax = interactiveUIMap.GetLength(0);
            if (x >= xmax) return null;
            else if (interactiveSwitchType == EInteractiveSwitchType.严格)
            {
                return interactiveUIMap[x, nowUIInteractive.y];
            }
            else if (interactiveSwitchType == EInteractiveSwitchType.宽松)
            {
                int _x = 0;
                int ny = nowUIInteractive.y;
                int ymax = interactiveUIMap.GetLength(1);
                for (int i = x; i < xmax; i++)
                {
                    if (interactiveUIMap[i, ny] != null)
                    {
                        return interactiveUIMap[i, ny];
                    }
                }

                while ((x + _x) < xmax) //右边没找到，向横竖扩展寻找
                {
                    for (int _y = 0; _y < ymax; _y++)
                    {
                        int newY = ny - _y;
                        int newY1 = ny + _y;
                        int newX = x + _x;
                        if (newY >= 0 && interactiveUIMap[newX, newY] != null)
                        {
                            return interactiveUIMap[newX, newY];
                        }

                        if (newY1 < ymax && interactiveUIMap[newX, newY1] != null)
                        {
                            return interactiveUIMap[newX, newY1];
                        }
                    }

                    _x++;
                }
            }

            return null;
        }

        /// <summary>
        /// Up moves to smaller y, so row 0 is the top for navigation. An explicit up link comes
        /// first. 宽松 scans the column upward, then rows upward, checking columns at growing
        /// distance, left (smaller x) before right.
        /// </summary>
        private UIInteractive UIInteractiveUp()
        {
            if (!nowUIInteractive)
            {
                return GetDefaultInteractive();
            }

            if (nowUIInteractive.up)
            {
                return nowUIInteractive.up;
            }

            int y = nowUIInteractive.y - 1;
            if (y < 0) return null;
            else if (interactiveSwitchType == EInteractiveSwitchType.严格)
            {
                return interactiveUIMap[nowUIInteractive.x, y];
            }
            else if (interactiveSwitchType == EInteractiveSwitchType.宽松)
            {
                int _y = 0;
                int nx = nowUIInteractive.x;
                int xmax = interactiveUIMap.GetLength(0);
                for (int i = y; i >= 0; i--)
                {
                    if (interactiveUIMap[nx, i] != null)
                    {
                        return interactiveUIMap[nx, i];
                    }
                }

                while ((y - _y) >= 0) //上边没找到，向横竖扩展寻找
                {
                    for (int _x = 0; _x < xmax; _x++)
                    {
                        int newX = nx - _x;
                        int newX1 = nx + _x;
                        int newY = y - _y;
                        if (newX >= 0 && interactiveUIMap[newX, newY] != null)
                        {
                            return interactiveUIMap[newX, newY];
                        }

                        if (newX1 < xmax && interactiveUIMap[newX1, newY] != null)
                        {
                            return interactiveUIMap[newX1, newY];
                        }
                    }

                    _y++;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of UIInteractiveUp toward larger y, returning null when y + 1 reaches the map
        /// height.
        /// </summary>
        private UIInteractive UIInteractiveDown()
        {
            if (!nowUIInteractive)
            {
                return GetDefaultInteractive();
            }

            if (nowUIInteractive.down)
            {
                return nowUIInteractive.down;
            }

            int y = nowUIInteractive.y + 1;
            var ymax = interactiveUIMap.GetLength(1);
            if (y >= ymax) return null;
            else if (interactiveSwitchType == EInteractiveSwitchType.严格)
            {
                return interactiveUIMap[nowUIInteractive.x, y];
            }
            else if (interactiveSwitchType == EInteractiveSwitchType.宽松)
            {
                int _y = 0;
                int nx = nowUIInteractive.x;
                int xmax = interactiveUIMap.GetLength(0);
                for (int i = y; i < ymax; i++)
                {
                    if (interactiveUIMap[nx, i] != null)
                    {
                        return interactiveUIMap[nx, i];
                    }
                }

                while ((y + _y) < ymax) //下边没找到，向横竖扩展寻找
                {
                    for (int _x = 0; _x < xmax; _x++)
                    {
                        int newX = nx - _x;
                        int newX1 = nx + _x;
                        int newY = y + _y;
                        if (newX >= 0 && interactiveUIMap[newX, newY] != null)
                        {
                            return interactiveUIMap[newX, newY];
                        }

                        if (newX1 < xmax && interactiveUIMap[newX1, newY] != null)
                        {
                            return interactiveUIMap[newX1, newY];
                        }
                    }

                    _y++;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first defaultFocus element in array order, else cell (0,0), which may be
        /// empty. InteractiveUIInit keeps the last flagged element instead, so with several flagged
        /// the two can differ.
        /// </summary>
        private UIInteractive GetDefaultInteractive()
        {
            if (interactives == null || interactives.Length == 0)
            {
                return null;
            }
            else
            {
                foreach (var item in interactives)
                {
                    if (item.defaultFocus)
                    {
                        return item;
                    }
                }

                return interactiveUIMap[0, 0];
            }
        }

        /// <summary>
        /// Jumps directly to a cell when it lies inside the map, is filled and its GameObject is
        /// active; returns false otherwise. Unlike HandleUIInteractive it ignores enabled, plays no
        /// sound, and runs EndPitchOn and PitchOn again even on the current element.
        /// </summary>
        public bool SwitchToUIInteractive(int x, int y)
        {
            if (interactiveUIMap.GetLength(0) > x && interactiveUIMap.GetLength(1) > y &&
                interactiveUIMap[x, y] != null && interactiveUIMap[x, y].gameObject.activeSelf)
            {
                if (nowUIInteractive != null)
                {
                    nowUIInteractive.EndPitchOn();
                }

                SetNowUIInteractive(interactiveUIMap[x, y]);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts filled cells in column x from y = 0 up to the first gap, so cells at y 0, 1 and 3
        /// give 2. Returns 0 when x is outside the map.
        /// </summary>
        private int GetColumnLen(int x)
        {
            int newY = 0;
            if (x < interactiveUIMap.GetLength(0))
            {
                for (int i = 0; i < interactiveUIMap.GetLength(1); i++)
                {
                    if (interactiveUIMap[x, i] == null)
                        break;
                    newY++;
                }
            }

            return newY;
        }

        /// <summary>
        /// Width plus height of the map: a 3×2 map gives 5.
        /// </summary>
        private int GetFindTheNumber()
        {
            int newX = interactiveUIMap.GetLength(0);
            int newY = interactiveUIMap.GetLength(1);
            return newX + newY;
        }

        #endregion

        #region 快速创建UIGridScroll

        /// <summary>
        /// 创建UIGridScroll
        /// </summary>
        /// <param name="scrollParent"></param>
        /// <returns></returns>
        public UIGridScroll CreateGridScroll(Transform scrollParent)
        {
            // Instantiates the prefab under scrollParent and returns its UIGridScroll; Unity's
            // GetComponent gives null when the prefab lacks one.
            var scrollObj =
                ResourceMgr.GetGameObject("Prefabs\\UI\\UIGridScroll.prefab", scrollParent);
            return scrollObj.GetComponent<UIGridScroll>();
        }

        #endregion

        #region 快速创建描述
        /// <summary>
        /// 创建UIDescribe（背景描述）
        /// </summary>
        /// <param name="describeParent">父节点</param>
        /// <param name="panelDepth">背景页面相对于UIRoot的深度（layer层的物体）,比如UIEnter里的panLayerMid对象的深度是-241</param>
        /// <param name="bgWidth">背景宽度</param>
        /// <param name="bgHeight">背景高度</param>
        /// <param name="iconSize">右边是否有图表，如果大于0的话，图标渲染为图标大小*图标大小组成的矩形，小于0则不会渲染图标</param>
        /// <param name="isCanScroll">是否有确认按钮</param>
        /// <param name="isConstrain">是否要遮罩</param>
        /// <param name="bgStyle">背景类型</param>
        /// <param name="closeParentUI">返回的话关闭的UI</param>
        /// <param name="hasTitle">是否有标题背景</param>
        /// <param name="titleHeight">标题的高度</param>
        /// <returns></returns>
        public UIDescribe CreateDescribe(Transform describeParent, int panelDepth, int bgWidth, int bgHeight ,int iconSize=0 ,bool isCanScroll=false,bool isConstrain = false,EDescribeBgStyle bgStyle = EDescribeBgStyle.角,UIBase closeParentUI = null,bool hasTitle=true,int titleHeight=60)
        {
            UIDescribe describe = ResourceMgr.GetGameObject("Prefabs\\UI\\UIDescribe.prefab", describeParent)
                .GetComponent<UIDescribe>();
            // Init takes the arguments in a different order from this method: bgStyle, hasTitle
            // and titleHeight come before iconSize, isCanScroll, isConstrain and closeParentUI.
            describe.Init(panelDepth, bgWidth, bgHeight, bgStyle, hasTitle, titleHeight, iconSize,isCanScroll,isConstrain,closeParentUI);
            return describe;
        }
        #endregion
    }
}
