/*
 * Lays out a handheld frame. Init finds the Top, Left, Right, Center, LeftGrid and RightGrid child
 * groups, and anchors the top bar and title to the given container. It also moves each panel array
 * under its matching group with a continuously updating UIAnchor. SetPanel then positions the
 * panels at one index and sizes grid clip areas, scrollbars and drag colliders to the screen
 * height below the top bar. SetPanel depends on the arrays and halfTopHeight set by Init, so Init
 * must run first.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIFrameHandheld : UIFrameMono
    {
        /// <summary>
        /// Gap in pixels below the top bar and around each grid.
        /// </summary>
        int sideSpace = 20;
        /// <summary>
        /// Height of the top bar. Init derives halfTopHeight (50) from it for vertical offsets.
        /// </summary>
        int topHeight = 100;
        float halfTopHeight;

        public UITexture framBg;
        Transform topParent;

        Transform leftParent;
        Transform rightParent;
        Transform centerParent;
        Transform leftGridParent;
        Transform rightGridParent;

        GameObject anchorContainer;

        Transform[] leftArr;
        Transform[] rightArr;
        Transform[] centerArr;
        Transform[] leftGridArr;
        Transform[] rightGridArr;

        public void Init(GameObject anchorContainer, EUIText frameName, string framIcon, Transform tabTrans, int tabSpace, Transform[] leftArr, Transform[] rightArr,
            Transform[] centerArr, Transform[] leftGridArr, Transform[] rightGridArr)
        {
            this.anchorContainer = anchorContainer;
            this.leftArr = leftArr;
            this.rightArr = rightArr;
            this.centerArr = centerArr;
            this.leftGridArr = leftGridArr;
            this.rightGridArr = rightGridArr;

            halfTopHeight = topHeight * 0.5f;

            framBg = FTHelper.FindChildNodeComponent<UITexture>(gameObject, "bg");
            topParent = FTHelper.FindChildNode(gameObject, "Top");
            leftParent = FTHelper.FindChildNode(gameObject, "Left");
            rightParent = FTHelper.FindChildNode(gameObject, "Right");
            centerParent = FTHelper.FindChildNode(gameObject, "Center");
            leftGridParent = FTHelper.FindChildNode(gameObject, "LeftGrid");
            rightGridParent = FTHelper.FindChildNode(gameObject, "RightGrid");
            UIAnchor topAnchor = topParent.GetOrAddComponent<UIAnchor>();
            topAnchor.container = anchorContainer;
            topAnchor.side = UIAnchor.Side.Top;
            topAnchor.pixelOffset = new Vector2(0, -halfTopHeight);
            // runOnlyOnce false keeps the anchor updating instead of placing it a single time.
            topAnchor.runOnlyOnce = false;

            InitTab(tabTrans, tabSpace,topHeight, topParent);
            FTHelper.FindChildNodeComponent<UITexture>(topParent.gameObject, "bg").height = topHeight;
            InitTitle(topParent, frameName, framIcon);

            UIAnchor titleAnchor = uiFrameTitle.transform.GetOrAddComponent<UIAnchor>();
            titleAnchor.container = anchorContainer;
            titleAnchor.side = UIAnchor.Side.TopLeft;
            // The title sits 100 px right of the top-left, centered in the 100 px bar.
            titleAnchor.pixelOffset = new Vector2(100, -halfTopHeight);
            titleAnchor.runOnlyOnce = false;

            InitLayout(leftArr, leftParent, UIAnchor.Side.Center);
            InitLayout(rightArr, rightParent, UIAnchor.Side.Center);
            InitLayout(centerArr, centerParent, UIAnchor.Side.Center);
            InitLayout(leftGridArr, leftGridParent, UIAnchor.Side.Left);
            InitLayout(rightGridArr, rightGridParent, UIAnchor.Side.Right);
        }

        void InitLayout(Transform[] transArr, Transform parent, UIAnchor.Side side)
        {
            // Each transform is reparented, reset and anchored with a zero offset. SetPanel later
            // sets the offset for the chosen index.
            foreach (var item in transArr)
            {
                item.SetParent(parent);
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
                UIAnchor anchor = item.GetOrAddComponent<UIAnchor>();
                anchor.container = anchorContainer;
                anchor.side = side;
                anchor.pixelOffset = Vector2.zero;
                anchor.runOnlyOnce = false;
            }
        }

        public void SetPanel(int sideWidth, int sideTopPadding = 0, int sideBottomPadding = 0, int panelIndex = 0,
            Vector2? leftOffset = null, Vector2? rightOffset = null, Vector2? centerOffset = null)
        {
            // The values −1, 1 and 0 select the left, right and center offsets in
            // SetLeftRightCenter.
            SetLeftRightCenter(leftArr, sideWidth, panelIndex, leftOffset, -1);
            SetLeftRightCenter(rightArr, sideWidth, panelIndex, rightOffset, 1);
            SetLeftRightCenter(centerArr, sideWidth, panelIndex, centerOffset, 0);
            SetGrid(leftGridArr, sideWidth, sideTopPadding, sideBottomPadding, panelIndex, true);
            SetGrid(rightGridArr, sideWidth, sideTopPadding, sideBottomPadding, panelIndex, false);
        }

        //leftRightCenter 左边-1 右边1 中间0
        void SetLeftRightCenter(Transform[] transArr, int sideWidth, int index ,Vector2? offset,int leftRightCenter)
        {
            for (int i = 0; i < transArr.Length; i++)
            {
                // Only the element at index changes; the others keep their earlier values.
                if(i == index)
                {
                    if(offset != null)
                    {
                        transArr[i].localPosition = offset.Value;
                    }

                    // For sideWidth 600, left gets (−300, −50), right gets (300, −50) and center
                    // gets zero. Any other leftRightCenter value leaves the anchor unchanged.
                    float halfWidth = sideWidth * 0.5f;
                    var anchor = transArr[i].GetComponent<UIAnchor>();
                    switch (leftRightCenter)
                    {
                        case -1:
                            anchor.pixelOffset = new Vector2(-halfWidth, -halfTopHeight);
                            break;
                        case 1:
                            anchor.pixelOffset = new Vector2(halfWidth, -halfTopHeight);
                            break;
                        case 0:
                            anchor.pixelOffset = Vector2.zero;
                            break;
                    }
                }
            }
        }

        //sideWidth是滚动列表宽度
        void SetGrid(Transform[] transArr, int sideWidth, int sideTopPadding,int sideBottomPadding , int index, bool isLeft)
        {
            for (int i = 0; i < transArr.Length; i++)
            {
                if (i == index)
                {
                    // Free height below the top bar: e.g. screenFullH 1080 with padding 0 top and
                    // 40 bottom gives 1080 − 100 − 20 − 0 − 40 = 920.
                    int scrollHeight = FTConfig.screenFullH - topHeight - sideSpace - sideTopPadding - sideBottomPadding;

                    float halfWidth = sideWidth * 0.5f;
                    // Half the padding difference, 20 in that example, moves the clip area and
                    // scrollbar off center vertically.
                    float halfPadding = (sideBottomPadding - sideTopPadding)*0.5f;

                    var anchor = transArr[i].GetComponent<UIAnchor>();
                    if (isLeft)
                    {
                        // With sideWidth 400 the left grid sits at (220, −60): half the width plus
                        // the gap across, and half the bar plus half the gap down. The right grid
                        // mirrors x.
                        anchor.pixelOffset = new Vector2(halfWidth + sideSpace, -(halfTopHeight + sideSpace * 0.5f));
                    }
                    else
                    {
                        anchor.pixelOffset = new Vector2(-(halfWidth + sideSpace), -(halfTopHeight + sideSpace * 0.5f));
                    }

                    //UIScrollView滚动列表设置
                    var scrollView = transArr[i].GetComponentInChildren<UIScrollView>(true);
                    if (scrollView != null)
                    {
                        var panel = scrollView.transform.GetComponent<UIPanel>();
                        panel.clipOffset = Vector2.zero;
                        // The clip region has center (0, halfPadding) and size (sideWidth + 40,
                        // scrollHeight), e.g. (440, 920).
                        panel.baseClipRegion = new Vector4(0, halfPadding, sideWidth + sideSpace * 2, scrollHeight);
                    }

                    //UIScrollBar
                    var scrollBar = transArr[i].GetComponentInChildren<UIScrollBar>(true);
                    if(scrollBar != null)
                    {
                        // x = ±(sideWidth/2 + 20 − 8), e.g. −212 on the left for width 400. The
                        // scrollbar's sprites are 20 shorter than the scroll height.
                        scrollBar.transform.localPosition = new Vector3((isLeft?-1:1)*(sideWidth * 0.5f + sideSpace - 8), halfPadding, 0);
                        foreach (var uiTex in scrollBar.transform.GetComponentsInChildren<UISprite>(true))
                        {
                            uiTex.height = scrollHeight - 20;
                            uiTex.color = FTConfig.uiPickOnColor;
                        }
                    }

                    var dragScrollView = transArr[i].GetComponentInChildren<UIDragScrollView>(true);
                    if (dragScrollView != null)
                    {
                        var col = dragScrollView.transform.GetComponent<BoxCollider2D>();
                        // The drag area is sideWidth − 20 wide and as tall as the clip, e.g. 380 ×
                        // 920.
                        col.size = new Vector2(sideWidth - sideSpace, scrollHeight);
                        col.offset = Vector2.zero;
                    }
                }
            }

        }
    }
}
