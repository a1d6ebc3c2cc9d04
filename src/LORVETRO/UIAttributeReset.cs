/*
 * Lets the player redistribute the three style attributes reXue, liXing and jieTou against a pool
 * of leftPoint. Edits go to a cloned CharacterStyle and reach the live one only after
 * confirmation, which also removes the gold cost passed in data[0]. Plus and minus buttons set
 * held flags that Update turns into repeating steps; off mobile, horizontal input steps the picked
 * row with speeding-up repeats. After every step, RefreshAttribute and RefreshControl update the
 * labels, the OK button, the cancel text and which +/- buttons work. Hovering selects the current
 * row and PickOn makes it editable.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIAttributeReset : UIFrame
    {
        public UILabel reXueValue, liXingValue, jieTouValue, leftLabel;
        public UILabelButton btnOk, btnCancel;

        public UIFTButton[] leftBtn,rightBtn;
        /// <summary>
        /// Gold cost from data[0]. OK is enabled only while goldCoin is at least this much, and
        /// DoSetting removes it on confirm.
        /// </summary>
        private int coinNeed;
        /// <summary>
        /// Working copy changed by the +/- steps; sceneProxy.StyleAttribute is written only by
        /// DoSetting's confirm callback.
        /// </summary>
        private CharacterStyle styleValue;
        private UITitle desktopTitle;

        private bool pressMinus, pressPlus;
        /// <summary>
        /// press*Interval is 0 while not held, 0.3 after the first step of a hold and 0.1 after
        /// that. crossTime and crossInterval pace the directional input.
        /// </summary>
        private float pressMinusTime, pressPlusTime, crossTime, crossInterval, pressMinusInterval,pressPlusInterval;

        public override void Init(params object[] data)
        {
            frameName = EUIText.戏剧属性;
            frameIcon = "标题戏剧属性";
            this.JoystickThreasholdY = 0.7f;
            FTConfig.SetGoScale(this.centerTransArr[0]);

            base.Init(data);
            // data[0] must hold a boxed int, or this unboxing cast throws.
            coinNeed = (int)data[0];
            styleValue = this.sceneProxy.StyleAttribute.DepthClone() as CharacterStyle;
            btnOk.RegisterMouseEvent(this, DoSetting);
            btnCancel.RegisterMouseEvent(this, HandleClose);

            // These handlers only set or clear a held flag; Update does the stepping, so holding a
            // button keeps repeating.
            foreach (UIFTButton btn in leftBtn)
            {
                RegisterMouseHover(btn.gameObject);
                RegisterPress(btn.gameObject, "PressMinus");
                RegisterRelease(btn.gameObject, "ReleaseMinus");
            }

            foreach (UIFTButton btn in rightBtn)
            {
                RegisterMouseHover(btn.gameObject);
                RegisterPress(btn.gameObject, "PressPlus");
                RegisterRelease(btn.gameObject, "ReleasePlus");
            }

            this.interactives = base.gameObject.GetComponentsInChildren<UIInteractive>(true);
            foreach (var item in interactives)//注册监听函数
            {
                RegisterAllEvent(item);
            }
            // Fills the labels and sets the OK/cancel state from the fresh clone before the
            // interactives are initialised.
            RefreshAttribute();
            InteractiveUIInit(interactives, true);
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            maskAlpha = 1;
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();
            // The mask is darker when another dialog is already open.
            if (UIService.IsDialogOpen)
            {
                maskAlpha = 0.99f;
            }
            else
            {
                maskAlpha = 0.9f;
            }

            UIFrameDesktop frameMonoDesktop = frameMono as UIFrameDesktop;
            UIListFrame listFrame = frameMonoDesktop.CreateListFrame(centerTransArr[0], 600, 420, this);
            desktopTitle = frameMonoDesktop.SetListTitle(listFrame, frameName, frameIcon);
            // On desktop, RefreshAttribute writes the remaining-points text into desktopTitle, so
            // this label is hidden.
            this.leftLabel.gameObject.SetActive(false);

            if (FTConfig.isSteamDeck)
            {
                btnOk.transform.parent.localPosition = new Vector3(0,-170,0);
            }
        }

        /// <summary>
        /// Hold-to-repeat example for minus: the first frame held steps -1 and sets the interval to
        /// 0.3; the next step comes once more than 0.3 s have passed, then one every 0.1 s.
        /// Releasing sets the interval back to 0, so the next press steps at once.
        /// </summary>
        private void Update()
        {
            if (pressMinus)
            {
                if (pressMinusInterval == 0)
                {
                    pressMinusInterval = 0.3f;
                    pressMinusTime = Time.time;
                    ChangeAttribute(-1);
                }
                else if (Time.time - pressMinusTime > pressMinusInterval)
                {
                    pressMinusInterval = 0.1f;
                    pressMinusTime = Time.time;
                    ChangeAttribute(-1);
                }
            }
            else
            {
                pressMinusInterval = 0;
            }
            if (pressPlus)
            {
                if (pressPlusInterval == 0)
                {
                    pressPlusInterval = 0.3f;
                    pressPlusTime = Time.time;
                    ChangeAttribute(1);
                }
                else if (Time.time - pressPlusTime > pressPlusInterval)
                {
                    pressPlusInterval = 0.1f;
                    pressPlusTime = Time.time;
                    ChangeAttribute(1);
                }
            }
            else
            {
                pressPlusInterval = 0;
            }

            // Keyboard and controller handling below is skipped in mobile mode.
            if (FTConfig.MobileMode) return;

            InputKey();//系统监听
            if (InputService.CheckUIOK())
            {
                btnOk.Click();
            }
            if (InputService.CheckUICancel())
            {
                HandleClose();
            }

            // Directional input steps only a row made editable by PickOn. The horizontal axis wins
            // over the cross pad when both are non-zero.
            if (FTConfig.handlerActive && nowUIInteractive != null && nowUIInteractive.editable)
            {
                float h = InputService.GetMoveH();
                float x = HandleInput.GetCrossX();

                int flag = 0;
                if (h != 0)
                {
                    flag = h > 0 ? 1 : -1;
                }
                else if (x != 0)
                {
                    flag = x > 0 ? 1 : -1;
                }

                // After a stop, crossTime is 0, so the first step fires at once. crossInterval
                // starts at 0.5 and drops by 0.01 per frame held, floored at 0.1, so repeats speed
                // up from 0.5 s to 0.1 s apart.
                if (flag != 0)
                {
                    if (Time.time - crossTime > crossInterval)
                    {
                        crossTime = Time.time;
                        ChangeAttribute(flag);
                    }
                    crossInterval -= 0.01f;
                    if (crossInterval < 0.1f)
                    {
                        crossInterval = 0.1f;
                        return;
                    }
                }
                else
                {
                    crossTime = 0;
                    crossInterval = 0.5f;
                    return;
                }
            }
        }

        /// <summary>
        /// Cancel has two roles. While RefreshAttribute has labelled it 取消 (a valid unsaved change
        /// exists), it discards edits by recloning the live attributes. Otherwise it closes the
        /// frame.
        /// </summary>
        public void HandleClose()
        {
            if (btnCancel.textKey == EUIText.取消)
            {
                styleValue = this.sceneProxy.StyleAttribute.DepthClone() as CharacterStyle;
                RefreshAttribute();
                return;
            }
            Close(null);
        }

        /// <summary>
        /// On confirm, copies the three attributes and leftPoint into the live StyleAttribute,
        /// removes coinNeed of item 999 as 金币, and closes. Declining leaves the edits in place.
        /// </summary>
        private void DoSetting()
        {
            Stars.SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作确认), LocalizationService.GetUIText(EUIText.是否确定更改), () =>
            {
                this.sceneProxy.StyleAttribute.jieTou = styleValue.jieTou;
                this.sceneProxy.StyleAttribute.reXue = styleValue.reXue;
                this.sceneProxy.StyleAttribute.liXing = styleValue.liXing;
                this.sceneProxy.StyleAttribute.leftPoint = styleValue.leftPoint;
                GameFacade.GetBagMgr().DecreaseItemInBag(999, coinNeed, EItemType.金币);
                base.Close(null);
            },
            () => { },
            true);
        }

        public void PressMinus()
        {
            pressMinus = true;
        }

        public void ReleaseMinus()
        {
            pressMinus = false;
        }

        public void PressPlus()
        {
            pressPlus = true;
        }

        public void ReleasePlus()
        {
            pressPlus = false;
        }


        /// <summary>
        /// attribute is the step, +1 or -1. A plus step needs at least that many leftPoint, and a
        /// step that would take the stat below 0 is dropped. For a matched row the stat gains what
        /// leftPoint loses; e.g. reXue 2, leftPoint 0, step -1 gives reXue 1, leftPoint 1.
        /// </summary>
        private void ChangeAttribute(int attribute)
        {
            if (nowUIInteractive != null)
            {
                if (attribute > 0 && styleValue.leftPoint < attribute)
                {
                    return;
                }
                // The picked row's id is read as the EAttributeType to change.
                switch ((EAttributeType)(int)nowUIInteractive.id)
                {
                    case EAttributeType.热血笨蛋:
                        if (styleValue.reXue + attribute < 0)
                        {
                            return;
                        }
                        styleValue.reXue += attribute;
                        break;
                    case EAttributeType.理性思考:
                        if (styleValue.liXing + attribute < 0)
                        {
                            return;
                        }
                        styleValue.liXing += attribute;
                        break;
                    case EAttributeType.街头习性:
                        if (styleValue.jieTou + attribute < 0)
                        {
                            return;
                        }
                        styleValue.jieTou += attribute;
                        break;
                }
                styleValue.leftPoint -= attribute;
                RefreshAttribute();
                RefreshControl();
            }
        }

        /// <summary>
        /// OK is enabled only when every point is spent, the player has at least coinNeed gold, and
        /// at least one value differs from the live attributes. The same flag switches cancel
        /// between 取消 and 关闭, which HandleClose checks.
        /// </summary>
        private void RefreshAttribute()
        {
            reXueValue.text = styleValue.reXue.ToString();
            liXingValue.text = styleValue.liXing.ToString();
            jieTouValue.text = styleValue.jieTou.ToString();

            string leftValue = LocalizationService.GetUIText(EUIText.剩余属性点) + " : " + styleValue.leftPoint.ToString();
            leftLabel.text = leftValue;
            if (desktopTitle)
            {
                desktopTitle.UpdateText(leftValue);
            }

            bool isChange = styleValue.leftPoint == 0 && !(sceneProxy.PlayerData.goldCoin < coinNeed);
            if (isChange && styleValue.reXue == sceneProxy.StyleAttribute.reXue
                && styleValue.liXing == sceneProxy.StyleAttribute.liXing
                && styleValue.jieTou == sceneProxy.StyleAttribute.jieTou)
            {
                isChange = false;
            }
            btnOk.Active(isChange);
            btnCancel.SetText(isChange ? EUIText.取消 : EUIText.关闭);
        }

        /// <summary>
        /// nowUIInteractive must be non-null. Minus is usable only while the row's stat is above 0,
        /// and plus only while leftPoint remains.
        /// </summary>
        private void RefreshControl()
        {
            bool IsShowMinus = false;
            bool IsShowPlus = styleValue.leftPoint > 0;
            switch ((EAttributeType)(int)nowUIInteractive.id)
            {
                case EAttributeType.热血笨蛋:
                    IsShowMinus = styleValue.reXue > 0;
                    break;
                case EAttributeType.理性思考:
                    IsShowMinus = styleValue.liXing > 0;
                    break;
                case EAttributeType.街头习性:
                    IsShowMinus = styleValue.jieTou > 0;
                    break;
            }
            // Each row carries its own control/Left and control/Right buttons, found by path under
            // the row.
            var leftBtn = FTHelper.FindChildNodeComponent<UIFTButton>(nowUIInteractive.gameObject, "control/Left");
            leftBtn.Active(IsShowMinus);
            DisableSprite(leftBtn.gameObject, !IsShowMinus);

            if (!IsShowMinus)//修改暂停导致连点丢失
            {
                pressMinus = false;
            }

            var rightBtn = FTHelper.FindChildNodeComponent<UIFTButton>(nowUIInteractive.gameObject, "control/Right");
            rightBtn.Active(IsShowPlus);
            DisableSprite(rightBtn.gameObject, !IsShowPlus);

            if (!IsShowPlus)
            {
                pressPlus = false;
            }
        }

        /// <summary>
        /// Shows or hides the row's control child and sets editable, which Update checks before
        /// handling directional input.
        /// </summary>
        private void EnableSetting(UIInteractive interactive, bool flag)
        {
            if (interactive == null) return;
            FTHelper.FindChildNode(interactive.gameObject, "control").gameObject.SetActive(flag);//显示加减控制面板
            interactive.editable = flag;
        }

        /// <summary>
        /// Hovering Left or Right focuses the button and resolves to its parent row, so the row is
        /// selected too. Hovering an object with no UIInteractive clears the selection. A row
        /// change first ends the previous row's pitch-on.
        /// </summary>
        public override void UIHoverOver(GameObject obj)
        {
            string name = obj.name;
            if (name == "close") base.FocusSprite(obj, true);
            else if (name == "btnOk" || name == "btnCancel") UIFocus(obj, true);

            UIInteractive uIInteractive = obj.GetComponent<UIInteractive>();
            if (name == "Left" || name == "Right")
            {
                uIInteractive = obj.GetComponentInParent<UIInteractive>();
                base.FocusSprite(obj, true);
                base.FocusScale(obj, true);
            }

            if (uIInteractive == null || nowUIInteractive != uIInteractive)
            {
                if (nowUIInteractive != null)
                {
                    nowUIInteractive.EndPitchOn();
                }
                SetNowUIInteractive(uIInteractive);
            }
        }

        public override void UIHoverOut(GameObject obj)
        {
            string name = obj.name;
            if (name == "close") base.FocusSprite(obj, false);
            else if (name == "btnOk" || name == "btnCancel") UIFocus(obj, false);
            else if (name == "Left" || name == "Right")
            {
                base.FocusSprite(obj, false);
                base.FocusScale(obj, false);
            }
        }

        /// <summary>
        /// Tints the child sprite named icon instead of the hovered object itself.
        /// </summary>
        protected override void FocusSprite(GameObject obj, bool isFocus, bool pickOn = false)
        {
            FTHelper.FindChildNodeComponent<UISprite>(obj, "icon").color = isFocus ? FTConfig.uiIconFocusColor : FTConfig.uiIconNormalColor;
        }

        protected override void FocusScale(GameObject obj, bool isFocus, bool pickOn = false)
        {
            // Focus scaling is turned off for this frame.
            return;
        }

        public override void PickOn(GameObject obj)
        {
            UIInteractive item = obj.GetComponent<UIInteractive>();
            if (item != null)
            {
                // Only rows with a UIInteractive are picked; picking makes the row editable and
                // refreshes its +/- buttons.
                base.PickOn(obj);
                EnableSetting(item, true);
                RefreshControl();
            }
        }

        public override void EndPickOn(GameObject obj)
        {
            base.EndPickOn(obj);
            UIInteractive item = obj.GetComponent<UIInteractive>();
            if (item != null)
            {
                EnableSetting(item, false);
            }
        }
    }
}
