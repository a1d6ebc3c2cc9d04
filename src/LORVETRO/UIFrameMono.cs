/*
 * Base component for a UI frame that builds a title and lays out a row of tabs. InitTitle asks the
 * UIService singleton for a title object under the given parent, then sizes it and initializes it
 * with the frame name and icon. InitTab turns a given transform into a centered horizontal UIGrid
 * and keeps it in tabGrid for later use.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UIFrameMono : MonoBehaviour
    {
        public UITitle uiFrameTitle { get; set; }
        protected EUIText frameName;

        protected UIGrid tabGrid;

        public void InitTitle(Transform titleParent, EUIText frameName, string frameIcon)
        {
            this.frameName = frameName;
            var titleGo = Stars.SingletonMonoBehaviour<UIService>.Instance.CreateTitle(titleParent);
            uiFrameTitle = titleGo.GetComponent<UITitle>();
            uiFrameTitle.SetSize();
            uiFrameTitle.Init(frameName, frameIcon);
        }

        /// <summary>
        /// A null tabTrans returns at once and leaves tabGrid unchanged, so tabGrid stays null if
        /// InitTab never got a transform.
        /// </summary>
        public void InitTab(Transform tabTrans, int cellWidth, int cellHeight, Transform newParent = null)
        {
            if (tabTrans == null)
            {
                return;
            }
            // Reparenting resets local scale and position, so the tabs sit at the new parent's
            // origin at unit scale instead of keeping their old transform values.
            if (newParent)
            {
                tabTrans.SetParent(newParent);
                tabTrans.localScale = Vector3.one;
                tabTrans.localPosition = Vector3.zero;
            }
            tabGrid = tabTrans.GetOrAddComponent<UIGrid>();
            tabGrid.cellWidth = cellWidth;
            tabGrid.cellHeight = cellHeight;
            tabGrid.arrangement = UIGrid.Arrangement.Horizontal;
            tabGrid.pivot = UIWidget.Pivot.Center;
            // hideInactive makes Reposition skip inactive tabs, so a hidden tab leaves no gap in
            // the row.
            tabGrid.hideInactive = true;
            tabGrid.Reposition();
        }
    }
}
