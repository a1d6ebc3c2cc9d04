/*
 * Shows one map at a time from a set of map GameObjects and lets the player pick the map in a
 * popup, browse its map entries, and open an entry's list of rows. A subclass fills mapDic,
 * mapItemIdDic and the popup items after Init has cleared them; ChangeMapItem then swaps the
 * visible map and rebuilds the interactive set from that map's UIInteractiveMapInfo children.
 * currentInteractiveMapInfo holds the entry for the player's present scene map or the entry last
 * picked, and isViewingMapInfo records that the interactive set is an entry's row list rather than
 * the map's entries. On gamepad, Update moves a pointer with the right stick, clamps it to a
 * rectangle, and selects whatever map entry lies under it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UIMapChild : UITabChild
    {
        public Transform mapParent;
        public GameObject mapTemplate;

        public UILabelPopup mapItemPopup;

        /// <summary>
        /// Either the entry ChangeMapItem matched to MapMgr.nowMapId, or the entry a subclass
        /// assigns when one is picked; null when neither has happened on the shown map.
        /// </summary>
        protected UIInteractiveMapInfo currentInteractiveMapInfo;
        //正在浏览地图信息，区别于正在浏览地图
        protected bool isViewingMapInfo;

        protected Transform pointerTrans;
        //屏幕范围
        private const float minPointerX = -51.64f;
        private const float maxPointerX = -49.02f;
        private const float minPointerY = -0.85f;
        private const float maxPointerY = 0.74f;
        //隐藏指示器累计帧数：如果指示器没有移动，记录总共隐藏多久，隐藏3秒则关闭
        private int hidePointerCount;
        /// <summary>
        /// World-space distance the pointer moves per frame. Each idle stick frame resets it to
        /// 0.01, and each moving frame multiplies it by 1.01 until it reaches 0.04, which takes
        /// about 140 frames.
        /// </summary>
        private float movePointerScale;

        /// <summary>
        /// ChangeMapItem fills this from the visible map's children; OpenUI and HandlerClose reuse
        /// it, so it stays null until a map has been shown.
        /// </summary>
        [System.NonSerialized]
        public UIInteractiveMapInfo[] interactiveMapInfoArr;

        /// <summary>
        /// The two flags are set before base.Init, so they are already in place while the base
        /// initialises.
        /// </summary>
        public override void Init(params object[] data)
        {
            forbiddenSettingBgPickOnColor = true;
            interactiveSwitchType = EInteractiveSwitchType.宽松;
            base.Init(data);
            // parentUI must be a UIMap, or this cast throws.
            pointerTrans = ((UIMap)parentUI).pointer.transform;
            // Clearing here lets Init run again without stale entries, because the subclass then
            // refills these collections with Dictionary.Add, which throws on a key that is already
            // present.
            mapItemIdDic.Clear();
            mapItemPopup.items.Clear();
            mapItemPopup.Init(this);
            mapItemPopup.reFocusPopupParent = false;
            mapItemPopup.recoverInfoFocusOnClose = true;
            RegisterMouseHover(mapItemPopup.gameObject);
        }

        public override void OpenUI()
        {
            base.OpenUI();
            if (interactiveMapInfoArr != null)
            {
                // Clearing the selection makes InteractiveUIInit start fresh. It gets true only
                // when no current map entry exists; otherwise focus goes to that entry straight
                // after.
                nowUIInteractive = null;
                //第二次开地图，刚开始默认定位到该地图
                InteractiveUIInit(interactiveMapInfoArr, currentInteractiveMapInfo == null);
                if (currentInteractiveMapInfo != null)
                {
                    SetNowUIInteractive(currentInteractiveMapInfo, false);
                }
            }
        }

        //手柄切换指示器
        protected virtual void Update()
        {
            // In mobile mode, neither key, button nor stick input is handled here.
            if (FTConfig.MobileMode)
            {
                return;
            }
            InputKey();
            if (InputService.CheckUIHandleXDown())
            {
                // The gamepad X button acts like a click on the map selector popup.
                mapItemPopup.Click();
            }

            if (InputService.CheckUIOK() && nowUIInteractive != null)
            {
                nowUIInteractive.Use();
            }

            if (FTConfig.handlerActive)
            {
                float xx = HandleInput.GetRightStickH();
                float yy = HandleInput.GetRightStickV();
                // Any non-zero stick axis counts as movement and resets the idle counter. Only a
                // fully centred stick counts as idle.
                if (xx != 0 || yy != 0)
                {
                    hidePointerCount = 0;
                    if (movePointerScale < 0.04f)
                    {
                        movePointerScale *= 1.01f;
                    }
                    // The pointer stays hidden while idle, so the first movement shows it again
                    // before the step is added.
                    if (pointerTrans.gameObject.activeSelf == false)
                    {
                        pointerTrans.gameObject.SetActive(true);
                        //如果指示器隐藏则从地图中心移动
                        if (currentInteractiveMapInfo != null)
                        {
                            pointerTrans.position = currentInteractiveMapInfo.transform.TransformPoint(currentInteractiveMapInfo.GetCenterOffset());
                        }
                    }
                    // The direction is normalized, so a light push moves the pointer as far as a
                    // full push. Only movePointerScale sets the speed; at 0.01, stick (1,1) moves
                    // it by about 0.0071 on each axis.
                    Vector3 newP = pointerTrans.position + new Vector3(xx, yy, 0).normalized * movePointerScale;

                    //限制在屏幕范围内
                    if (newP.x < minPointerX)
                    {
                        newP.x = minPointerX;
                    }
                    else if (newP.x > maxPointerX)
                    {
                        newP.x = maxPointerX;
                    }
                    if (newP.y < minPointerY)
                    {
                        newP.y = minPointerY;
                    }
                    else if (newP.y > maxPointerY)
                    {
                        newP.y = maxPointerY;
                    }
                    pointerTrans.position = newP;

                    //取可交互UI
                    Collider2D c2D = Physics2D.OverlapCircle(newP, 0.01f, FTConfig.hitLayeUI);
                    // A circle of radius 0.01 on the UI hit layer finds whatever collider sits
                    // under the pointer tip.
                    if (c2D != null)
                    {
                        UIInteractiveMapInfo uiInteractive = c2D.gameObject.GetComponent<UIInteractiveMapInfo>();
                        // The entry that is already current is skipped. Any other entry takes the
                        // selection, and the frame ends there.
                        if (uiInteractive != null && uiInteractive != currentInteractiveMapInfo)
                        {
                            HandleUIInteractive(uiInteractive);
                            return;
                        }
                    }
                }
                else
                {
                    movePointerScale = 0.01f;
                    hidePointerCount++;
                    // The pointer hides on the 181st consecutive idle frame. Movement brings it
                    // back at the centre of the current entry.
                    if (hidePointerCount > 180)
                    {
                        pointerTrans.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when a gamepad backs out of an entry's row list: the map's entries become
        /// the interactive set again and the current entry is refocused. Returns true in every
        /// other case.
        /// </summary>
        public override bool HandlerClose()
        {
            //关闭地图信息返回地图
            if (FTConfig.handlerActive && isViewingMapInfo)
            {
                InteractiveUIInit(interactiveMapInfoArr, false);
                SetNowUIInteractive(currentInteractiveMapInfo, false);
                isViewingMapInfo = false;
                return false;
            }
            return true;
        }

        public void ChangeMapItem()
        {
            // The popup value is a display string and mapItemIdDic maps it to a map id. An unknown
            // or empty value leaves the view unchanged.
            if (!mapItemIdDic.ContainsKey(mapItemPopup.value))
            {
                return;
            }
            foreach (GameObject mi in mapDic.Values)
            {
                mi.SetActive(false);
            }
            // mapItemIdDic stores ids as int while mapDic keys are uint, so the subclass must add
            // the same number to both.
            GameObject mapItem = mapDic[(uint)mapItemIdDic[mapItemPopup.value]];

            mapItem.SetActive(true);
            mapItemPopup.SetInfo(mapItemPopup.value);

            interactiveMapInfoArr = mapItem.GetComponentsInChildren<UIInteractiveMapInfo>();

            // The old entry's highlight is ended here because a different map may now be visible.
            if (currentInteractiveMapInfo != null)
            {
                currentInteractiveMapInfo.EndPitchOn();
            }
            currentInteractiveMapInfo = null;
            //查找当前场景地图
            foreach (UIInteractiveMapInfo uiInteractiveMapInfo in interactiveMapInfoArr)
            {
                // Each entry is tested in order, first by direct match against its mapId or
                // mapIdList, then by area range, and the loop stops at the first hit. An earlier
                // entry that matches only by range therefore wins over a later entry that matches
                // directly.
                if (uiInteractiveMapInfo.mapId == MapMgr.nowMapId || uiInteractiveMapInfo.mapIdList.Contains(MapMgr.nowMapId))
                {
                    currentInteractiveMapInfo = uiInteractiveMapInfo;
                }
                else
                {
                    //大地图处理
                    EMapRange mapRange = FTHelper.GetMapRange(MapMgr.nowMapId);
                    if (uiInteractiveMapInfo.mapRangeList.Contains(mapRange))
                    {
                        currentInteractiveMapInfo = uiInteractiveMapInfo;
                    }
                }
                if (currentInteractiveMapInfo != null)
                {
                    break;
                }
            }

            // The entry the popup recorded when the map was last shown is unhighlighted before the
            // new map's entries replace it.
            if (mapItemPopup.parentNowInteractive != null)
            {
                mapItemPopup.parentNowInteractive.EndPitchOn();
            }
            InteractiveUIInit(interactiveMapInfoArr, currentInteractiveMapInfo == null);
            if (currentInteractiveMapInfo != null)
            {
                SetNowUIInteractive(currentInteractiveMapInfo, false);
            }
            // The popup keeps the new selection and entry array, so it can restore focus to them.
            mapItemPopup.parentNowInteractive = nowUIInteractive;
            mapItemPopup.parentInteractiveArr = interactiveMapInfoArr;
        }

        /// <summary>
        /// With no popup list open, hovering highlights a map entry or resource row unless it is
        /// already the current one. With a list open, only list items react, and a hovered item
        /// becomes the selection.
        /// </summary>
        public override void UIHoverOver(GameObject obj)
        {
            UIInteractive uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null)
            {
                if (uiInteractive is UIInteractivePopupNode)
                {
                    ((UIInteractivePopupNode)uiInteractive).popup.SetInfoFocus(true);
                    return;
                }

                if (!UIPopupList.isOpen)
                {
                    if (((uiInteractive is UIInteractiveMapInfo)
                        && currentInteractiveMapInfo != uiInteractive) //地图不能选两次
                        || (uiInteractive is UIInteractiveResource
                        && nowUIInteractive != uiInteractive))//补给不能选两次
                    {
                        UIFocus(obj, true);
                    }
                }
                else if (uiInteractive is UIInteractivePopupItem)
                {
                    //list打开状态下鼠标进入子选项
                    HandleUIInteractive(uiInteractive);
                }
            }
        }

        /// <summary>
        /// Undoes the hover highlight under the same conditions as UIHoverOver, so the current
        /// entry or row keeps its highlight.
        /// </summary>
        public override void UIHoverOut(GameObject obj)
        {
            UIInteractive uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null)
            {
                if (uiInteractive is UIInteractivePopupNode)
                {
                    ((UIInteractivePopupNode)uiInteractive).popup.SetInfoFocus(false);
                }
                else if (((uiInteractive is UIInteractiveMapInfo) &&
                    currentInteractiveMapInfo != uiInteractive)//地图不能选两次
                    || (uiInteractive is UIInteractiveResource
                    && nowUIInteractive != uiInteractive))//补给不能选两次
                {
                    UIFocus(obj, false);
                }
            }
        }

        /// <summary>
        /// For a popup list item, the row index y is forwarded to its popup only while a list is
        /// current. EndPickOn forwards it without that check.
        /// </summary>
        public override void PickOn(GameObject obj)
        {
            UIInteractive uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null)
            {
                base.PickOn(obj);
                if (uiInteractive is UIInteractivePopupItem && UIPopupList.current != null)
                {
                    ((UIInteractivePopupItem)uiInteractive).parentPopup.PickOn(uiInteractive.y);
                }
            }
        }

        public override void EndPickOn(GameObject obj)
        {
            UIInteractive uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null)
            {
                base.EndPickOn(obj);
                if (uiInteractive is UIInteractivePopupItem)
                {
                    ((UIInteractivePopupItem)uiInteractive).parentPopup.EndPickOn(uiInteractive.y);
                }
            }
        }

        /// <summary>
        /// Swaps the interactive set to the entry's rows and sets isViewingMapInfo so that
        /// HandlerClose can return to the map. An entry with no rows leaves the map's entries
        /// active.
        /// </summary>
        private void ViewingMapInfo(UIInteractiveMapInfo interactive)
        {
            if (interactive == null)
            {
                return;
            }
            List<UIInteractive> MapItemInfo = interactive.itemInteractiveList;
            if (MapItemInfo.Count > 0)
            {
                nowUIInteractive = null;
                InteractiveUIInit(MapItemInfo, true);
                isViewingMapInfo = true;
            }
        }

        /// <summary>
        /// Activating a map entry opens its rows; activating a popup list item clicks its popup.
        /// </summary>
        public override void Trigger(GameObject obj)
        {
            UIInteractive uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null)
            {
                if (uiInteractive is UIInteractiveMapInfo)
                {
                    ViewingMapInfo((UIInteractiveMapInfo)uiInteractive);
                }
                else if (uiInteractive is UIInteractivePopupItem)
                {
                    ((UIInteractivePopupItem)uiInteractive).parentPopup.Click();
                }
            }
        }

        /// <summary>
        /// Ignores null, inactive or disabled targets and the one already selected. Before the
        /// switch it unhighlights the outgoing item when moving to another map entry, off a popup
        /// item, or from one resource row to another.
        /// </summary>
        public override void HandleUIInteractive(UIInteractive uiInteractive)
        {
            if (uiInteractive != null && uiInteractive.gameObject.activeSelf && uiInteractive.enabled)
            {
                if (nowUIInteractive != null)
                {
                    if (uiInteractive == nowUIInteractive)
                    {
                        return;
                    }
                    if (uiInteractive is UIInteractiveMapInfo)
                    {
                        if (currentInteractiveMapInfo != null && currentInteractiveMapInfo != uiInteractive)
                        {
                            currentInteractiveMapInfo.EndPitchOn();
                        }
                    }
                    else if (nowUIInteractive is UIInteractivePopupItem)
                    {
                        nowUIInteractive.EndPitchOn();
                    }

                    if (uiInteractive is UIInteractiveResource && nowUIInteractive is UIInteractiveResource)
                    {
                        nowUIInteractive.EndPitchOn();
                    }
                }
                SetNowUIInteractive(uiInteractive, false);
            }
        }

        /// <summary>
        /// Visible map objects keyed by map id; ChangeMapItem shows exactly one of them.
        /// </summary>
        protected Dictionary<uint, GameObject> mapDic = new Dictionary<uint, GameObject>();
        /// <summary>
        /// Popup display text mapped to map id. Keys come from localized names, so two maps sharing
        /// a name cannot both be added.
        /// </summary>
        protected Dictionary<string, int> mapItemIdDic = new Dictionary<string, int>();

        /// <summary>
        /// Per scene map, the character info that the map entries display; the subclass fills it.
        /// </summary>
        protected Dictionary<EGameMap, MapInfo> mapInfoDic = new Dictionary<EGameMap, MapInfo>();
    }
}
