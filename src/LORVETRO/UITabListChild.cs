/*
 * Base for a tab page whose content is a scrolling grid of interactive items. It sizes the grid
 * for the handheld or the desktop frame and polls keys each frame outside mobile mode.
 */
using UnityEngine;

namespace LORVETRO
{
    public class UITabListChild : UITabChild
    {
        protected int handheldItemWidth = 550;

        protected int pcListFrameHeight = 650;

        protected int pcItemWidth = 360;

        protected UIGridScroll itemGridScroll;

        protected UIFrame ParentFrame => (UIFrame)parentUI;

        protected virtual void Update()
        {
            if (!FTConfig.MobileMode)
            {
                InputKey();
            }
        }

        public override void OpenUI()
        {
            base.OpenUI();
            itemGridScroll.Reposition();
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            ((UIFrameHandheld)ParentFrame.frameMono).SetPanel(handheldItemWidth, 0, 0, btn.tabIndex);
            itemGridScroll.InitItemDefault(handheldItemWidth);
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();
            itemGridScroll.InitItemDefault(pcItemWidth);
            UIFrameDesktop desktopFrame = (UIFrameDesktop)ParentFrame.frameMono;
            // The list frame is 40 wider than an item, so it is 400 by 650 with the defaults. It
            // is created hidden and titled from the tab button's text key.
            UIListFrame listFrame = desktopFrame.CreateListFrame(itemGridScroll.transform, pcItemWidth + 40, pcListFrameHeight, parentUI, itemGridScroll.scrollView, itemGridScroll.scrollBar, showListFrame: false);
            desktopFrame.SetListTitle(listFrame, btn.textKey);
        }

        /// <summary>
        /// Creates one grid item, stores the id and puts index into y as its row, then wires the
        /// item's events to this page.
        /// </summary>
        protected UIInteractive InitGridItem(string itemName, uint id, int index)
        {
            UIInteractive item = itemGridScroll.CreateInteractiveItem<UIInteractive>(itemName, itemName);
            item.id = id;
            item.y = index;
            RegisterAllEvent(item);
            return item;
        }
    }
}
