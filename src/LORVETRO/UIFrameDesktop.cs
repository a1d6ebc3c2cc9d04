/*
 * Sets up a desktop frame. CreateListFrame clones the frame's listFrame child under a given parent
 * and initializes it with scaled or raw sizes. SetListTitle gives that list a title and can adopt
 * it as the frame title. SetTab shows the tab bar and anchors the bar and title to a container.
 * The ignoreScale value stored by CreateListFrame is reused by later SetListTitle calls.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIFrameDesktop : UIFrameMono
    {

        int titleHeight = 70;

        bool ignoreScale;

        void Awake()
        {
            // Scaled once at start; all tab and title offsets use the scaled value.
            titleHeight = FTConfig.GetScaleSize(titleHeight);
        }

        public UIListFrame CreateListFrame(Transform listParent, int _bgWidth, int _bgHeight, UIBase closeParentUI = null,
           UIScrollView scrollView = null, UIScrollBar scrollBar = null, bool _ignoreScale = false, bool showListFrame = true)
        {
            // Stored so later SetListTitle calls use the same scaling choice.
            ignoreScale = _ignoreScale;
            int bgWidth = ignoreScale? _bgWidth : FTConfig.GetScaleSize(_bgWidth);
            int bgHeight = ignoreScale ? _bgHeight : FTConfig.GetScaleSize(_bgHeight);

            // Clones the listFrame child on every call; the template stays in this frame.
            var listObj = GameObject.Instantiate(FTHelper.FindChildNode(gameObject, "listFrame").gameObject);
            listObj.SetActive(showListFrame);
            var trans = listObj.transform;
            trans.SetParent(listParent);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;

            var uiFrame = trans.GetOrAddComponent<UIListFrame>();
            uiFrame.Init(bgWidth,bgHeight, closeParentUI, scrollView, scrollBar, titleHeight);
            return uiFrame;
        }

        public UITitle SetListTitle(UIListFrame listFrame, EUIText titleEnum, string titleIcon = null, string titleName = null, bool isFrameTitle = true)
        {
            var title = listFrame.SetTitle(titleEnum, titleIcon, titleName, ignoreScale);
            // Only a frame title renames the object and becomes uiFrameTitle.
            if (isFrameTitle)
            {
                frameName = titleEnum;
                uiFrameTitle = title;
                gameObject.name = "DesktopFrame";
            }
            return title;
        }

        public void SetTab(GameObject tabContainer, Transform tabTrans, int tabSpace, EUIText frameName, string framIcon)
        {
            gameObject.name = frameName.ToString() + "Frame";
            var tab = FTHelper.FindChildNode(gameObject, "tab");
            // Without tabTrans the tab bar is hidden and no title is built here.
            tab.gameObject.SetActive(tabTrans != null);
            if (tabTrans != null)
            {
                var frameAnchor = tab.GetComponent<UIAnchor>();
                frameAnchor.container = tabContainer;
                // Places the bar half a title height down, e.g. −35 for an unscaled 70.
                frameAnchor.pixelOffset = new Vector2(0, -titleHeight / 2);
                FTHelper.FindChildNodeComponent<UITexture>(tab.gameObject, "bg").height = titleHeight;

                InitTab(tabTrans, tabSpace,titleHeight, tab);

                InitTitle(transform, frameName, framIcon);
                uiFrameTitle.transform.SetParent(transform);
                uiFrameTitle.gameObject.name = "title";
                uiFrameTitle.transform.localScale = Vector3.one;

                UIAnchor titleAnchor = uiFrameTitle.transform.GetOrAddComponent<UIAnchor>();
                titleAnchor.container = tabContainer;
                titleAnchor.runOnlyOnce = false;
                titleAnchor.side = UIAnchor.Side.TopLeft;
                // The title sits 80 px right of the container's top-left, level with the tab bar.
                titleAnchor.pixelOffset = new Vector2(80, -titleHeight / 2);
            }

        }
    }
}
