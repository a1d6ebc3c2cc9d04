/*
 * Runs a tabbed frame whose pages are child components of type T, collected at Init and keyed by
 * each page button's tabIndex. SwitchTab closes the current page, moves focus and opens the new
 * one. Update cycles pages with the bumpers or Tab, uses the focused item on confirm and closes
 * the frame on cancel. nowPanelIndex is the only record of the open page and starts at -1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LORVETRO
{
    public class UITabWithChild<T> : UIFrame where T : UITabChild
    {
        public Dictionary<int, T> uiChilds = new Dictionary<int, T>();

        protected int maxTabIndex;

        protected int defaultTabIndex;

        protected int nowPanelIndex = -1;

        public override void Init(params object[] data)
        {
            base.Init(data);
            T[] children = gameObject.GetComponentsInChildren<T>();
            // maxTabIndex counts pages, but the dictionary is keyed by tabIndex; if two pages
            // share a tabIndex, the later page replaces the earlier one.
            maxTabIndex = children.Length - 1;
            foreach (T child in children)
            {
                uiChilds[child.btn.tabIndex] = child;
                ((UICommon)child).Init();
            }
        }

        protected virtual void Update()
        {
            if (!FTConfig.MobileMode)
            {
                InputKey();
                if (HandleInput.GetLBDown())
                {
                    // Wrapping uses uiChilds.Count: previous from 0 or from -1 goes to Count-1,
                    // and next from the last page goes to 0. Tab indexes therefore need to run
                    // 0..Count-1, or the lookup in SwitchTab fails.
                    int prevIndex = nowPanelIndex;
                    if (nowPanelIndex > 0)
                    {
                        prevIndex--;
                        SwitchTab(prevIndex);
                    }
                    else
                    {
                        prevIndex = uiChilds.Count - 1;
                        SwitchTab(prevIndex);
                    }
                }

                if (HandleInput.GetRBDown() || KBMouseInput.GetTabDown())
                {
                    int nextIndex = nowPanelIndex;
                    if (nowPanelIndex < uiChilds.Count - 1)
                    {
                        nextIndex++;
                        SwitchTab(nextIndex);
                    }
                    else
                    {
                        nextIndex = 0;
                        SwitchTab(nextIndex);
                    }
                }

                if (InputService.CheckUIOK() && nowUIInteractive != null)
                {
                    nowUIInteractive.Use();
                }

                if (InputService.CheckUICancel())
                {
                    Close();
                }
            }
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();
            ((UIFrameDesktop)frameMono).SetTab(gameObject, tabTrans, tabSpace, frameName, frameIcon);
        }

        protected override void Show()
        {
            base.Show();
            foreach (T value in uiChilds.Values)
            {
                value.gameObject.SetActive(false);
            }

            SwitchTab(defaultTabIndex);
        }

        public override bool SwitchTab(int index)
        {
            // index must be a key of uiChilds, or the lookup below throws. Reselecting the open
            // page, or picking a button that disallows clicks, returns false with nothing changed.
            if (nowPanelIndex == index)
            {
                return false;
            }

            if (!uiChilds[index].btn.AllowClick)
            {
                return false;
            }

            base.SwitchTab(index);
            // The focused item and interactiveUIMap are cleared so that input does not land on
            // items from the previous page.
            if (nowUIInteractive != null)
            {
                nowUIInteractive.EndPitchOn();
                nowUIInteractive = null;
                System.Array.Clear(interactiveUIMap, 0, interactiveUIMap.Length);
            }

            if (nowPanelIndex != -1)
            {
                uiChilds[nowPanelIndex].CloseUI();
            }

            SetTabFocus(nowPanelIndex, isFocus: false);
            SetTabFocus(index, isFocus: true);
            nowPanelIndex = index;
            // tabOpening is true only while the new page's OpenUI runs, and nowPanelIndex is
            // already updated by then.
            tabOpening = true;
            uiChilds[index].OpenUI();
            tabOpening = false;
            return true;
        }

        private void SetTabFocus(int tabIndex, bool isFocus)
        {
            if (tabIndex >= 0)
            {
                uiChilds[tabIndex].btn.Focus(isFocus);
            }
        }

        protected int GetTabIndex(GameObject obj)
        {
            UILabelButton button = obj.GetComponent<UILabelButton>();
            if (button != null && button.buttonStyle == EButtonStyle.Tab)
            {
                return button.tabIndex;
            }

            return -1;
        }

        public override void UIFocus(GameObject obj, bool isFocus, bool pickOn)
        {
            int tabIndex = GetTabIndex(obj);
            if (tabIndex != -1)
            {
                // Focus on the open page's own tab is not passed to the base; other tabs and
                // non-tab objects are.
                if (nowPanelIndex != tabIndex)
                {
                    base.UIFocus(obj, isFocus, pickOn);
                }
            }
            else
            {
                base.UIFocus(obj, isFocus, pickOn);
            }
        }

        public override void UIClick(GameObject obj)
        {
            // Only tab buttons react, and only when CheckClickEffective allows it; other clicks
            // are not passed to the base.
            if (CheckClickEffective())
            {
                int tabIndex = GetTabIndex(obj);
                if (tabIndex != -1)
                {
                    SwitchTab(tabIndex);
                }
            }
        }
    }
}
