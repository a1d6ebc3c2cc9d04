/*
 * A making tab with an item list on the left and a making panel on the right. EnableMaking toggles
 * two states: browsing the list, and choosing a number with movement locked. Confirm input,
 * Trigger, hover and Close move between them. The start button calls StartMaking, which is empty
 * here. AddResult accumulates result lines in makingResult, newest first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UIMaking : UITabNoChild
    {
        [Header("描述")]
        public UILabel describeLabel;
        [Header("开始制作")]
        public GameObject makingControl;
        public UILabelButton startButton;
        [Header("成果")]
        public UILabel resultLabel;

        public string makingResult { get; set; }

        protected UIGridScroll itemGridScroll;
        protected List<ItemData> itemDatas = new List<ItemData>();

        public override void Init(params object[] data)
        {
            forbiddenNumScale = true;
            itemGridScroll = CreateGridScroll(leftGridTransArr[0]);
            FTConfig.SetGoScale(rightTransArr[0]);
            base.Init(data);

            // The tab starts in the browsing state after base initialization.
            EnableMaking(false);
            startButton.RegisterMouseEvent(this, StartMaking);
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            // The handheld panel width of 600 is also the width given to the list items.
            var mid = 600;
            ((UIFrameHandheld)frameMono).SetPanel(mid);
            itemGridScroll.InitItemDefault(mid, true);
        }

        protected override void InitDesktop()
        {
            //左边栏
            itemGridScroll.InitItemDefault(360, true);
            var desktopMono = (UIFrameDesktop)frameMono;
            // The desktop list frame is 400 by 600 around items 360 wide.
            var listFrame = desktopMono.CreateListFrame(leftGridTransArr[0], 400, 600, this, itemGridScroll.scrollView, itemGridScroll.scrollBar, false);
            desktopMono.SetListTitle(listFrame, frameName, frameIcon);
            base.InitDesktop();

            if (FTConfig.isSteamDeck)
            {
                // With isSteamDeck set, the left list and right panel are pushed apart by the same
                // GetScaleOffsetX(600) amount.
                var halfOffsetY = FTConfig.GetScaleOffsetX(600);
                var halfOffsetY2 = FTConfig.GetScaleOffsetX(600);
                leftGridTransArr[0].localPosition += new Vector3(-halfOffsetY, 0, 0);
                rightTransArr[0].localPosition += new Vector3(halfOffsetY2, 0, 0);
            }
        }

        protected override void Update()
        {
            base.Update();

            if (FTConfig.MobileMode)
            {
                return;
            }
            // On confirm, the first press enters the making state and returns. A press while
            // already in that state clicks the start button. Mobile mode skips this entirely.
            if (InputService.CheckUIOK())
            {
                if (!enableChoosNum)
                {
                    EnableMaking(true);
                    return;
                }
                startButton.Click();
            }
        }

        /// <summary>
        /// With a controller active and the making state on, Close only leaves that state and plays
        /// the close sound. Otherwise the tab itself closes.
        /// </summary>
        public override void Close(GameObject go = null)
        {
            //pad模式下关闭制作
            if (FTConfig.handlerActive && enableChoosNum)
            {
                EnableMaking(false);
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)AudioSFX.SYSTEM_COMMON_MENU_WINDOW_CLOSE, 1.0f, false, EAudioType.音效);
                return;
            }
            base.Close();
        }

        protected override void EnableNumber(bool allowFlag)
        {
            // The start button's active state follows allowFlag before the base handles it.
            startButton.Active(allowFlag);
            base.EnableNumber(allowFlag);
        }

        protected void EnableMaking(bool flag = true)
        {
            makingControl.SetActive(flag);
            // Turning the making state on also sets both movement-forbid flags, so list navigation
            // is locked while it is on.
            enableChoosNum = flag;
            forbiddenCrossMove = flag;
            forbiddenJoystickMove = flag;
        }

        public virtual void StartMaking(){ }

        public void AddResult(string itemStr)
        {
            if (string.IsNullOrEmpty(makingResult))
            {
                makingResult = itemStr;
            }
            else
            {
                // New results are placed before the existing text with a CRLF, so adding A then B
                // shows B above A.
                makingResult = itemStr + "\r\n" + makingResult;
            }
            resultLabel.text = makingResult;
            resultLabel.gameObject.SetActive(true);
        }

        /// <summary>
        /// A trigger outside the making state enters that state with a click sound. Once inside it,
        /// the base handles the trigger.
        /// </summary>
        public override void Trigger(GameObject obj)
        {
            //基本上从enableChoosNum为false开始，认为是在升级
            if (!enableChoosNum)
            {
                EnableMaking(true);
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)AudioSFX.SYSTEM_COMMON_MENU_CLINK, 1.0f, false, EAudioType.音效);
            }
            else
            {
                base.Trigger(obj);
            }
        }

        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);
            // Hovering an item turns the making state on only when keyboard-mouse input is active.
            // Leaving the item always turns it off.
            EnableMaking(FTConfig.kbMouseActive);
        }

        public override void EndPickOn(GameObject obj)
        {
            base.EndPickOn(obj);
            EnableMaking(false);
        }
    }
}
