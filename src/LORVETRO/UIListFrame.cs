/*
 * Sizes and styles a framed list panel. It has two background textures, one per handled
 * EFrameStyle value, plus a divider, a close button and an optional scroll view and bar. Init lays
 * everything out from the background size and title height, and computes the scroll offsets that
 * SetFrameStyle reuses. SetFrameStyle swaps the visible background, the focus color and the close
 * sprite. SetTitle places a title at the background's top-left corner and relies on Init having
 * found the background textures.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIListFrame : MonoBehaviour
    {
        /// <summary>
        /// Unless SetFrameStyle ran first, Init lays out the 银色 style.
        /// </summary>
        private EFrameStyle frameStyle = EFrameStyle.银色;
        private UIScrollView scrollView;
        private UIScrollBar scrollBar;
        private Color focusColor;

        private UITexture bgSilver, bgGold;
        private UITexture splitTexture; //标题和底部的分割线,
        private GameObject closeBtn;//for pc or desktop
        /// <summary>
        /// Init overwrites titleHeight. borderSpace stays 5 and pads the scroll area on each side.
        /// </summary>
        private int titleHeight = 70, borderSpace = 5;
        /// <summary>
        /// Set in Init and reused by SetFrameStyle to reposition the scroll bar.
        /// </summary>
        private int scrollOffsetX, scrollOffsetY;

        public void Init(int bgWidth, int bgHeight, UIBase closeParentUI = null,
            UIScrollView scrollView = null, UIScrollBar scrollBar = null, int titleHeight = 70)
        {
            this.titleHeight = titleHeight;
            this.scrollView = scrollView;
            this.scrollBar = scrollBar;

            focusColor = frameStyle == EFrameStyle.金色 ? FTConfig.uiDesktopPickOnColor : FTConfig.uiDesktopSilverColor;
            bgSilver = FTHelper.FindChildNodeComponent<UITexture>(gameObject, "bgSilver");
            bgGold = FTHelper.FindChildNodeComponent<UITexture>(gameObject, "bgGold");
            bgSilver.width = bgWidth;
            bgSilver.height = bgHeight;
            bgGold.width = bgWidth;
            bgGold.height = bgHeight;
            bgSilver.gameObject.SetActive(frameStyle == EFrameStyle.银色);
            bgGold.gameObject.SetActive(frameStyle == EFrameStyle.金色);

            // Worked example: a 400 by 600 background with a 70 title gives scrollOffsetX 195,
            // scrollOffsetY -35 and a 390 by 520 scroll area.
            scrollOffsetX = bgWidth / 2 - borderSpace;
            scrollOffsetY = -titleHeight / 2;
            var width = bgWidth - borderSpace * 2;
            var height = bgHeight - titleHeight - borderSpace * 2;
            if (this.scrollView != null)
            {
                var panel = scrollView.transform.GetComponent<UIPanel>();
                // The clip region is shifted down by half the title height so it sits below the
                // title. The drag collider gets the same size and offset, so dragging covers the
                // visible list.
                panel.clipOffset = new Vector2(0, scrollOffsetY);
                panel.baseClipRegion = new Vector4(0, 0, width, height);
                panel.clipSoftness = new Vector2(0, 10);
                var drag = scrollView.transform.parent.GetComponentInChildren<UIDragScrollView>();
                if (drag != null)
                {
                    var box = drag.transform.GetComponent<BoxCollider2D>();
                    box.size = new Vector2(width, height);
                    box.offset = new Vector2(0, scrollOffsetY);
                    drag.transform.localPosition = new Vector3(0, 0, 0.001f);
                }
            }
            if (this.scrollBar != null)
            {
                // The bar sits just inside the right border. Style value 0 subtracts 5 and any
                // other subtracts 4, so with scrollOffsetX 195 the bar lands at x 190 or 191.
                var offset = scrollOffsetX - ((int)frameStyle == 0 ? 5 : 4); ;
                this.scrollBar.transform.localPosition = new Vector3(offset, scrollOffsetY, 0f);
                foreach (var spr in this.scrollBar.transform.GetComponentsInChildren<UISprite>(true))
                {
                    spr.width = 10;
                    spr.height = height;
                    spr.color = focusColor;
                }
            }
            splitTexture = FTHelper.FindChildNodeComponent<UITexture>(gameObject, "split");
            // The divider is placed titleHeight below the top edge; a 600 height with a 70 title
            // puts it at y 230.
            splitTexture.transform.localPosition = new Vector3(0, bgHeight / 2 - titleHeight, 0);
            splitTexture.width = bgWidth - FTConfig.GetScaleSize(50);
            splitTexture.color = focusColor;

            //for mouse close
            var closeEnable = closeParentUI != null && FTConfig.kbMouseActive;
            // The child named close must exist in every case. It is shown only when a parent UI is
            // given and keyboard-mouse input is active.
            closeBtn = FTHelper.FindChildNode(gameObject, "close").gameObject;
            closeBtn.SetActive(closeEnable);
            if (closeEnable)
            {
                var size = FTConfig.GetScaleSize(30);
                var bd = FTConfig.GetScaleSize(5);
                var sp = closeBtn.GetComponent<UISprite>();
                sp.spriteName = "关闭按钮-银";
                sp.width = size;
                sp.height = size;
                // The button goes in the top-right corner, inset by half the title height plus a
                // scaled border. Its clicks are registered on the parent under the name Close.
                var tpw = bgWidth / 2 - titleHeight / 2 - bd;
                var hgt = bgHeight / 2 - titleHeight / 2 - bd;
                closeBtn.transform.localPosition = new Vector3(tpw, hgt, -0.001f);
                closeParentUI.RegisterClick(closeBtn, "Close");
                closeParentUI.RegisterMouseHover(closeBtn);
            }
        }

        /// <summary>
        /// Reuses an existing UITitle child, or creates and sizes one, so repeated calls update a
        /// single title.
        /// </summary>
        public UITitle SetTitle(EUIText titleEnum, string titleIcon, string titleName, bool ignoreScale)
        {
            var titleComponent = gameObject.GetComponentInChildren<UITitle>();
            if (titleComponent == null)
            {
                titleComponent = Stars.SingletonMonoBehaviour<UIService>.Instance.CreateTitle(transform).GetComponent<UITitle>();
                titleComponent.SetSize(ignoreScale);
            }
            titleComponent.Init(titleEnum, titleIcon, titleName);
            gameObject.name = "ListFrame";

            //根据背景进行排列
            var bgSp = frameStyle == EFrameStyle.银色 ? bgSilver : bgGold;
            // The title is anchored to the active background's top-left corner. A 400 by 600
            // background gives x = -200 plus scaled 25 and y = 300 minus scaled 40.
            float wPos = -bgSp.width / 2 + FTConfig.GetScaleSize(25);
            float hPos = bgSp.height / 2 - FTConfig.GetScaleSize(40);
            titleComponent.transform.localPosition = new Vector3(wPos, hPos, 0);
            return titleComponent;
        }

        /// <summary>
        /// Recolors every sprite of the given bar, inactive ones included, with the current focus
        /// color without moving it.
        /// </summary>
        public void SetScrollBarColor(UIScrollBar scrollBar)
        {
            foreach (var spr in scrollBar.transform.GetComponentsInChildren<UISprite>(true))
            {
                spr.color = focusColor;
            }
        }

        public void SetFrameStyle(EFrameStyle newFrameStyle)
        {
            // An unchanged style returns early. A style outside the two handled cases changes no
            // background but still updates the color, bar and close sprite.
            if (frameStyle == newFrameStyle)
            {
                return;
            }
            frameStyle = newFrameStyle;
            focusColor = GetFocusColor(frameStyle);

            switch (frameStyle)
            {
                case EFrameStyle.银色:
                    bgGold.gameObject.SetActive(false);
                    bgSilver.gameObject.SetActive(true);
                    break;
                case EFrameStyle.金色:
                    bgGold.gameObject.SetActive(true);
                    bgSilver.gameObject.SetActive(false);
                    break;
            }
            if (scrollBar)
            {
                var offset = scrollOffsetX - ((int)frameStyle == 0 ? 5 : 4);
                scrollBar.transform.localPosition = new Vector3(offset, scrollOffsetY, 0f);
                foreach (var spr in scrollBar.transform.GetComponentsInChildren<UISprite>(true))
                {
                    spr.color = focusColor;
                }
            }
            splitTexture.color = focusColor;
            // This relies on Init having already found closeBtn and splitTexture.
            closeBtn.GetComponent<UISprite>().spriteName = frameStyle == EFrameStyle.金色 ? "关闭按钮" : "关闭按钮-银";
        }

        private Color GetFocusColor(EFrameStyle frameStyle)
        {
            return frameStyle == EFrameStyle.金色 ? FTConfig.uiDesktopPickOnColor : FTConfig.uiDesktopSilverColor;
        }
    }
}
