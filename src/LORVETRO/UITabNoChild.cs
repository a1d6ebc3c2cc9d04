/*
 * Runs a frame with a row of tab buttons and an optional quantity picker built from a prefab. Here
 * SwitchTab only moves focus and records nowTabIndex; changing the content is left to subclasses.
 * The picker keeps chooseNum in 1..maxMakingNum+1, in step with a slider, a label and two step
 * buttons. The step buttons repeat while held by touch or while a controller direction is held.
 * Init reads maxTabIndex, hasChoosNum and forbiddenNumScale, so subclasses must set them before it
 * runs.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class UITabNoChild : UIFrame
    {
        [Header("Tab名称")]
        public UILabelButton[] tabArr;

        [Header("选择数量")]
        public GameObject numParent;

        [Header("已有数量")]
        public UILabel hasNumTitle;
        public UILabel hasNumValue;

        protected UISlider numSlider;
        protected GameObject numControl;
        protected GameObject minusBtn;
        protected GameObject plusBtn;
        protected UILabel numLabel;
        protected UILabel numTitle;

        protected bool forbiddenNumScale;
        protected float numTitleSpace;

        protected bool enableChoosNum;
        /// <summary>
        /// The picked quantity, counted from 1; the slider holds it as step chooseNum - 1 out of
        /// maxMakingNum.
        /// </summary>
        protected int chooseNum = 1;
        /// <summary>
        /// After EnableNumber(true) this is the last slider step, one less than the count shown
        /// after the slash.
        /// </summary>
        protected int maxMakingNum = 9999;

        protected bool hasChoosNum = true;

        protected int initTabIndex;

        protected int maxTabIndex;

        /// <summary>
        /// -1 means no tab is selected yet, so a first SwitchTab to an open tab is never rejected
        /// as a repeat.
        /// </summary>
        protected int nowTabIndex = -1;

        protected bool tabSwitchable = true;
        /// <summary>
        /// Time of the last step, shared by held touch buttons and controller input to pace
        /// repeats.
        /// </summary>
        protected float crossTime;

        private int touchOffset;

        public override void Init(params object[] data)
        {
            hasOpenSound = false;
            // Buttons past maxTabIndex are hidden and never registered.
            for (int i = 0; i < tabArr.Length; i++)
            {
                if (i <= maxTabIndex)
                {
                    tabArr[i].RegisterMouseEvent(this);
                }
                else
                {
                    tabArr[i].Active(false);
                }
            }

            // With one tab or fewer, the whole tab strip is hidden.
            if (maxTabIndex <= 0)
            {
                tabTrans.gameObject.SetActive(false);
            }

            if (hasChoosNum)
            {
                GameObject go = (GameObject)Stars.ResourceMgr.GetGameObject("Prefabs\\UI\\ChooseNum.prefab", numParent.transform);
                numTitle = FTHelper.FindChildNodeComponent<UILabel>(go, "Title");
                numSlider = FTHelper.FindChildNodeComponent<UISlider>(go, "Slider");
                numLabel = FTHelper.FindChildNodeComponent<UILabel>(go, "Title/Num");
                numControl = FTHelper.FindChildNode(go, "Control").gameObject;
                minusBtn = FTHelper.FindChildNode(numControl, "Left").gameObject;
                plusBtn = FTHelper.FindChildNode(numControl, "Right").gameObject;
                numTitleSpace = numLabel.transform.localPosition.x;
                // With forbiddenNumScale set, the labels are forced to re-init and refresh their
                // text; otherwise the step buttons get UIHandheldScale.
                if (forbiddenNumScale)
                {
                    LocalizationLabelMono titleLocalization = numTitle.transform.GetComponent<LocalizationLabelMono>();
                    titleLocalization.Init(force: true);
                    titleLocalization.RefreshText();
                    FTLabelMono numLabelMono = numLabel.transform.GetComponent<FTLabelMono>();
                    numLabelMono.Init(force: true);
                    numLabelMono.RefreshText();
                }
                else
                {
                    minusBtn.AddComponent<UIHandheldScale>();
                    plusBtn.AddComponent<UIHandheldScale>();
                }

                // The delegate finds UpdateNumber by its name, so renaming that method stops
                // slider changes from updating the count.
                EventDelegate onChangeDelegate = new EventDelegate(this, "UpdateNumber");
                numSlider.onChange.Add(onChangeDelegate);
                // A click steps once; press and release start and stop the held repeat handled in
                // Update.
                RegisterMouseEvent(minusBtn);
                RegisterMouseEvent(plusBtn);
                RegisterPress(minusBtn);
                RegisterRelease(minusBtn);
                RegisterPress(plusBtn);
                RegisterRelease(plusBtn);
            }

            base.Init(data);
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();
            if (maxTabIndex > 0)
            {
                ((UIFrameDesktop)frameMono).SetTab(gameObject, tabTrans, tabSpace, frameName, frameIcon);
            }
        }

        protected override void Show()
        {
            base.Show();
            // Selects initTabIndex on every show; the call does nothing if that tab is already
            // current.
            SwitchTab(initTabIndex);
        }

        protected virtual void Update()
        {
            if (hasChoosNum)
            {
                // A held step button repeats every 0.15 s. UIPress stamps crossTime, so the first
                // repeat comes 0.15 s after the press.
                if (touchOffset != 0)
                {
                    if (Time.time - crossTime > 0.15f)
                    {
                        ChangeNumber(touchOffset);
                        crossTime = Time.time;
                    }
                }
            }

            if (!FTConfig.MobileMode)
            {
                InputKey();
                if (tabSwitchable)
                {
                    if (HandleInput.GetLBDown())
                    {
                        // Wraps around: previous from tab 0, or from -1 before any selection, goes
                        // to maxTabIndex; next from maxTabIndex goes to 0.
                        int prevIndex = ((nowTabIndex > 0) ? (nowTabIndex - 1) : maxTabIndex);
                        SwitchTab(prevIndex);
                    }

                    if (HandleInput.GetRBDown() || KBMouseInput.GetTabDown())
                    {
                        int nextIndex = ((nowTabIndex < maxTabIndex) ? (nowTabIndex + 1) : 0);
                        SwitchTab(nextIndex);
                    }
                }

                if (InputService.CheckUICancel())
                {
                    Close();
                }

                // Only the first nonzero axis counts, in this order: move horizontal, move
                // vertical, cross horizontal, cross vertical. A positive value adds one.
                if (FTConfig.handlerActive && hasChoosNum && enableChoosNum)
                {
                    float moveH = InputService.GetMoveH();
                    float moveV = InputService.GetMoveV();
                    float crossX = HandleInput.GetCrossX();
                    float crossY = HandleInput.GetCrossY();
                    int direction = 0;
                    if (moveH != 0f)
                    {
                        direction = ((moveH > 0f) ? 1 : (-1));
                    }
                    else if (moveV != 0f)
                    {
                        direction = ((moveV > 0f) ? 1 : (-1));
                    }
                    else if (crossX != 0f)
                    {
                        direction = ((crossX > 0f) ? 1 : (-1));
                    }
                    else if (crossY != 0f)
                    {
                        direction = ((crossY > 0f) ? 1 : (-1));
                    }

                    // A held direction steps at most once every 0.2 s. Letting go resets crossTime
                    // to 0, so the next push steps at once.
                    if (direction != 0)
                    {
                        float elapsed = Time.time - crossTime;
                        if (elapsed > 0.2f)
                        {
                            crossTime = Time.time;
                            ChangeNumber(direction);
                        }
                    }
                    else
                    {
                        crossTime = 0f;
                    }
                }
            }
        }

        public override void UIPress(GameObject obj)
        {
            // Left starts a held -1 step and Right a held +1 step; any other object leaves the
            // repeat state unchanged.
            if (!(obj.name == "Left"))
            {
                if (obj.name == "Right")
                {
                    crossTime = Time.time;
                    touchOffset = 1;
                }
            }
            else
            {
                crossTime = Time.time;
                touchOffset = -1;
            }
        }

        public override void UIRelease(GameObject obj)
        {
            touchOffset = 0;
        }

        public override void UIClick(GameObject go)
        {
            // Step buttons are handled first and return. Other clicks switch tabs if the object is
            // a tab button, and go to the base frame otherwise. Tab clicks made while
            // tabSwitchable is false are dropped.
            if (hasChoosNum)
            {
                if (!(go.name == "Left"))
                {
                    if (go.name == "Right")
                    {
                        ChangeNumber(1);
                        return;
                    }
                }
                else
                {
                    ChangeNumber(-1);
                    return;
                }
            }
            int tabIndex = GetTabIndex(go);
            if (tabIndex != -1)
            {
                if (tabSwitchable)
                {
                    SwitchTab(tabIndex);
                }
            }
            else
            {
                base.UIClick(go);
            }
        }

        public override void UIFocus(GameObject obj, bool isFocus = true, bool pickOn = false)
        {
            int tabIndex = GetTabIndex(obj);
            // Focus on a tab button reaches the base only when tabs can switch and the tab is not
            // the current one; other objects always pass through.
            if (tabIndex != -1)
            {
                if (tabSwitchable && nowTabIndex != tabIndex)
                {
                    base.UIFocus(obj, isFocus, pickOn);
                }
            }
            else
            {
                base.UIFocus(obj, isFocus, pickOn);
            }
        }

        protected bool CheckTabOpen(int tabIndex)
        {
            return tabIndex <= maxTabIndex;
        }

        /// <summary>
        /// Returns tabIndex for Tab-style buttons and -1 for anything else, which callers treat as
        /// "not a tab".
        /// </summary>
        protected int GetTabIndex(GameObject obj)
        {
            UILabelButton button = obj.GetComponent<UILabelButton>();
            if (button != null && button.buttonStyle == EButtonStyle.Tab)
            {
                return button.tabIndex;
            }

            return -1;
        }

        private void SetTabFocus(int tabIndex, bool isFocus)
        {
            if (tabIndex >= 0)
            {
                tabArr[tabIndex].Focus(isFocus);
            }
        }

        public override bool SwitchTab(int tabIndex)
        {
            // Returns false with no changes for the current tab, for a tab past maxTabIndex, or
            // for a tab whose button disallows clicks. On success it moves focus, records the
            // index and plays a sound.
            if (nowTabIndex != tabIndex && CheckTabOpen(tabIndex))
            {
                if (!tabArr[tabIndex].AllowClick)
                {
                    return false;
                }

                SetTabFocus(nowTabIndex, isFocus: false);
                SetTabFocus(tabIndex, isFocus: true);
                nowTabIndex = tabIndex;
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(311u, 1f, false, EAudioType.音效, 0f);
                return true;
            }

            return false;
        }

        protected virtual void EnableNumber(bool allowFlag)
        {
            minusBtn.gameObject.SetActive(allowFlag);
            plusBtn.gameObject.SetActive(allowFlag);
            numTitle.color = (allowFlag ? FTConfig.uiDesktopNormalColor : FTConfig.uiDesktopDisableColor);
            numLabel.color = (allowFlag ? FTConfig.uiLabelFocusColor : FTConfig.uiDesktopDisableColor);
            // Turning the picker on decrements maxMakingNum once, turning a count into the last
            // slider step: a count of 5 becomes 4, and the label starts at "1 / 5". A count of 1
            // becomes 0, so the slider is set to 1, which still gives chooseNum 1 and "1 / 1".
            if (allowFlag)
            {
                maxMakingNum--;
                numSlider.value = ((maxMakingNum > 0) ? 0f : 1f);
                UpdateNumber();
            }
            else
            {
                numLabel.text = "0";
                UpdateControlPos();
            }
        }

        public virtual void UpdateNumber()
        {
            // The cast truncates: value 0.5 with maxMakingNum 4 gives 1 + 2 = 3 and the label "3 /
            // 5", and value 1 gives the top count.
            chooseNum = 1 + (int)(numSlider.value * (float)maxMakingNum);
            numLabel.text = FTHelper.BoldText(chooseNum + " / " + (maxMakingNum + 1));
            UpdateControlPos();
        }

        public virtual void ChangeNumber(int offset)
        {
            // Does nothing when maxMakingNum is 0, which also keeps the division below from
            // dividing by zero.
            if (maxMakingNum != 0)
            {
                // Works on the slider step counted from 0, clamped to 0..maxMakingNum. For
                // example, chooseNum 5 with max 4 and offset +1 gives step 5, which clamps to 4,
                // so chooseNum stays 5.
                int index = chooseNum + offset - 1;
                if (index < 0)
                {
                    index = 0;
                }
                else if (index > maxMakingNum)
                {
                    index = maxMakingNum;
                }

                numSlider.value = (float)index * 1f / (float)maxMakingNum;
                chooseNum = index + 1;
                numLabel.text = FTHelper.BoldText(chooseNum + " / " + (maxMakingNum + 1));
                UpdateControlPos();
            }
        }

        protected void SetHasNum(int hasNum, int offsetY = 0)
        {
            hasNumValue.text = hasNum.ToString() ?? "";
            int width = hasNumValue.width;
            int titleWidth = hasNumTitle.width;
            // Centres the title and value as one group by shifting the title by half of the
            // value's width and offset; offsetY sets the row's height.
            float x = ((float)titleWidth - (float)width - hasNumValue.transform.localPosition.x) * 0.5f;
            hasNumTitle.transform.localPosition = new Vector3(x, offsetY);
        }

        private void UpdateControlPos()
        {
            int width = numLabel.width;
            int titleWidth = numTitle.width;
            // Centres title and number as one group and places the step buttons 30 units outside
            // it. For example, title width 100, number width 40 and gap 10 give title x = 25 and
            // buttons at ±(75 + 30) = ±105.
            float x = ((float)titleWidth - (float)width - numTitleSpace) * 0.5f;
            numTitle.transform.localPosition = new Vector3(x, 0f);
            int btnOffset = Mathf.RoundToInt(((float)width + (float)titleWidth + numTitleSpace) * 0.5f) + 30;
            minusBtn.transform.localPosition = new Vector3(-btnOffset, 0f, 0f);
            plusBtn.transform.localPosition = new Vector3(btnOffset, 0f, 0f);
        }
    }
}
