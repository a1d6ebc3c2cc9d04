/*
 * Drives the three-slot consumable item bar of the battle UI. RefreshItems pulls the hero's pocket
 * items from the bag manager, reuses or builds one slot object per index (at least three) and
 * carries remaining cooldowns over by item id. On desktop, Update uses items by current slot or
 * number key and scrolls the selection with throttled horizontal input; MonitorItem wraps the
 * index and FocusItem and MoveItem place three indices into the left, centre and right positions,
 * record them in ItemShowSet and fix scale and draw depth. On mobile the slots sit on an arc,
 * ShowItemInMobile reveals them, and UseItemOfId uses the slot last dragged over. Init must run
 * before Update, and RefreshItems before FocusItem or ShowItemInMobile, since these read uiGame,
 * ItemList and ItemGoDic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LORVETRO;
using Stars;

//游戏中的物品栏
namespace LORVETRO
{
    public class UIGameItem : MonoBehaviour
    {
        private UIGame uiGame;
        public GameObject ItemPrefab;
        public GameObject ItemFocus;
        /// <summary>
        /// Scale of unfocused slots; SetItemPosFixed switches it between 0.7 and 0.75 on desktop
        /// depending on FTConfig.handlerActive.
        /// </summary>
        private float itemInactiveScale = 0.7f;
        /// <summary>
        /// Three slot positions, index 0 left, 1 centre, 2 right; posEnd arrays in the animations
        /// are indexed the same way.
        /// </summary>
        private Vector3[] ItemPosFixed;
        /// <summary>
        /// Index into ItemList and key into ItemGoDic of the focused item; MonitorItem keeps it in
        /// 0..len-1 by wrapping.
        /// </summary>
        private int CurrentItemIndex;
        /// <summary>
        /// Item id chosen by a touch drag; 0 means nothing is selected, which matches the name
        /// given to empty slots.
        /// </summary>
        private uint selectedItemId;
        /// <summary>
        /// Item indices currently placed in the three slots; ScaleItem gives every index outside
        /// this set zero scale.
        /// </summary>
        private HashSet<int> ItemShowSet = new HashSet<int>();
        /// <summary>
        /// Slot index to slot GameObject, filled by RefreshItems and never shrunk, so keys 0..2
        /// exist after the first refresh.
        /// </summary>
        private Dictionary<int, GameObject> ItemGoDic = new Dictionary<int, GameObject>();
        private ItemData[] ItemList;
        /// <summary>
        /// Remaining cooldown seconds per item id; RefreshItems rebuilds it so only ids in the
        /// current pocket have entries.
        /// </summary>
        private Dictionary<uint, float> ItemCDDic = new Dictionary<uint, float>();
        private float itemCDTime;

        private void Awake()
        {
            // The subscription is undone in OnDestroy so the static event does not keep calling
            // into a destroyed component.
            FTConfig.onHandlerChanged += ForceRefresh;
        }


        private void OnDestroy() 
        {
            FTConfig.onHandlerChanged -= ForceRefresh;
        }

        public void Init(UIGame _uiGame)
        {
            uiGame = _uiGame;
            // Full cooldown length in seconds; ItemShader divides the remaining time by it to get
            // the shader fill.
            itemCDTime = SingletonMonoBehaviour<TableService>.Instance.GetItemCDTime();

            SetItemPosFixed();
            uiGame.InitAdapterTip(this.gameObject, UIName.UIGame.ToString());
        }


        #region 输入交互

        /// <summary>
        /// Radius of the mobile arc and, when a handler is active, the offset of the focus frame's
        /// side pieces.
        /// </summary>
        const int etcInterval = 160;
        /// <summary>
        /// Time.time of the last accepted horizontal scroll, used to allow at most one scroll step
        /// every 0.5 seconds.
        /// </summary>
        private float time = 0;

        void Update()
        {
            // Mobile builds ignore this keyboard and controller path; their items are used through
            // the drag handlers and UseItemOfId.
            if(FTConfig.MobileMode) return;
            if(InputService.DisablePlayerInput || !uiGame.showBattle) return;
            // Only one use can happen per frame: the else-if chain makes the cross button take
            // priority over number keys 1 to 3.
            if(InputService.CheckCrossYDown())
            {
                UseItemOfCurrent();
            }
            else if(KBMouseInput.GetAlpha1Down())
            {
                UseItemOfIndex(0);
            }
            else if(KBMouseInput.GetAlpha2Down())
            {
                UseItemOfIndex(1);
            }
            else if(KBMouseInput.GetAlpha3Down())
            {
                UseItemOfIndex(2);
            }

            int itemOffset = 0;
            // Holding the stick past the threshold therefore steps once, then again every half
            // second, rather than every frame.
            if (Time.time - time > 0.5f)
            {
                float inputX = HandleInput.GetCrossX();
                if (inputX > FTConfig.CrossThreashold) //移动看多了用keydown感觉还是不对
                {
                    itemOffset = 1;
                }
                else if (inputX < -FTConfig.CrossThreashold)
                {
                    itemOffset = -1;
                }
                if(itemOffset != 0) time = Time.time;
            }

            //监控物品滚轮变化
            MonitorItem(itemOffset);
        }

        #endregion

        #region ui变化
        public void InitMobile()
        {
            // Mobile has no scrolling focus frame, so it is hidden and the container is shrunk to
            // zero until ShowItemInMobile.
            ItemFocus.SetActive(false);

            SetItemPosFixed();
            Display(false);
        }

        /// <summary>
        /// Runs when the handler state changes: positions and scales depend on
        /// FTConfig.handlerActive, so the layout is rebuilt, then contents, then focus.
        /// </summary>
        public void ForceRefresh()
        {
            SetItemPosFixed();
            RefreshItems();
            FocusItem(0);
        }
        
        private void SetItemPosFixed()
        {
            UIAnchor uIAnchor = GetComponent<UIAnchor>();
            if(FTConfig.MobileMode)
            {
                // Angles rotate the up vector about z; with radius 160, 60 gives about (-139, 80),
                // 0 gives (0, 160) and -60 gives about (139, 80).
                float[] arr = new float[]{60.0f,0.0f,-60.0f};
                if (ItemPosFixed == null) ItemPosFixed = new Vector3[arr.Length];
                for(int i = 0; i < arr.Length; i++)
                {
                    Vector3 pos = Quaternion.Euler(0.0f,0.0f,arr[i]) * Vector3.up * etcInterval;
                    ItemPosFixed[i] = pos;
                }
                // The arc positions are absolute, so the anchor is turned off to keep it from
                // repositioning the bar.
                uIAnchor.enabled = false;
            }
            else
            {
                itemInactiveScale = FTConfig.handlerActive ? 0.7f : 0.75f;
                Vector2 obsPos = FTConfig.handlerActive ? new Vector2(-200,120) : new Vector2(-220,120);
                Vector3 itemOffset = FTConfig.handlerActive ? new Vector3(90,0,0) : new Vector3(110,0,0);
                float bgPos = FTConfig.handlerActive ? etcInterval : 180;

                ItemPosFixed = new Vector3[3];
                for (int i = 0; i < 3; i++)
                {
                    // With handler active the offset is 90, giving x positions -90, 0 and 90;
                    // otherwise -110, 0 and 110.
                    ItemPosFixed[i] = (i - 1) * itemOffset;
                }
                uIAnchor.pixelOffset = obsPos;

                //物品按钮特效位置
                FTHelper.FindChildNode(ItemFocus,"Left").localPosition = new Vector3(-bgPos, 0, 0);
                FTHelper.FindChildNode(ItemFocus,"Right").localPosition = new Vector3(bgPos, 0, 0);
            }
        }

        public void Display(bool flag)
        {
            if(flag)
            {
                // The bar is hidden by zero scale rather than deactivation, so coroutines started
                // on this component keep running.
                transform.localScale = Vector3.one * 0.75f;
            }
            else
            {
                transform.localScale = Vector3.zero;
            }
        }

        public void ShowItemInMobile()
        {
            // Reveals slots 0 to 2 in order, so it needs RefreshItems to have created those three
            // entries in ItemGoDic.
            var posEndArr = ItemPosFixed;
            int[] itemIndexArr = new int[]{0, 1, 2};
            var goArr = new GameObject[3];
            for (int i = 0; i < itemIndexArr.Length; i++)
            {
                goArr[i] = ItemGoDic[itemIndexArr[i]];

                goArr[i].transform.localScale = Vector3.zero;
                uiGame.UIFocus(goArr[i], false);
            }

            Display(true);
            StartCoroutine(IEShowItem(goArr,posEndArr));
        }

        //显示物品的动画
        IEnumerator IEShowItem(GameObject[] goArr, Vector3[] posEnd)
        {
            // Elapsed time of the 0.1 second reveal in which each slot grows out of the bar's
            // centre to its arc position.
            float timeCount = 0;
            float timeMax = 0.1f;
            float scaleMax = itemInactiveScale;
            while (timeCount <= timeMax)
            {
                yield return new WaitForFixedUpdate();
                for (int i = 0; i < goArr.Length; i++)
                {
                    if(goArr[i] != null)
                    {
                        // The factor is taken before timeCount is advanced, so the last loop pass
                        // can stop short of 1; the loop after it snaps to the end state.
                        float factor = timeCount / timeMax;
                        goArr[i].transform.localPosition = Vector3.Lerp(Vector3.zero, posEnd[i], factor);
                        goArr[i].transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * scaleMax, factor);
                    }
                }
                timeCount += Time.deltaTime;
            }

            //最后再保证归位
            for (int i = 0; i < goArr.Length; i++)
            {
                if(goArr[i] != null)
                {
                    goArr[i].transform.localPosition = posEnd[i];
                    goArr[i].transform.localScale = Vector3.one * scaleMax;
                }
            }
        }

        private void MonitorItem(int offset)
        {
            if (ItemList == null) return;
            int len = ItemList.Length;
            // With one item or none there is nothing to scroll to, so the focus stays put.
            if (len > 1)
            {
                if (offset != 0)
                {
                    int targetIndex = CurrentItemIndex;
                    int target = CurrentItemIndex + offset;
                    if (target < 0)
                    {
                        target += len;
                    }
                    // Wraps both ways: with 3 items, index 0 and offset -1 gives -1 + 3 = 2, and
                    // index 2 with offset +1 gives 3 % 3 = 0.
                    targetIndex = target % len;

                    if (targetIndex != CurrentItemIndex)
                    {
                        CurrentItemIndex = targetIndex;
                        FocusItem(offset);
                        // The sound plays only when the index actually changed.
                        AudioSystem.Get().PlayClipByVolumePercent(308, 1f, false, EAudioType.音效, 0);
                    }
                }
            }
        }

        //物品栏切换(只改变一个物品的位置，仅在用键盘选中时切换)
        private void FocusItem(int offset)
        {
            if (ItemPosFixed == null) return;
            int itemLen = ItemList.Length;
            if (itemLen <= 0) return;

            // On desktop with a controller the focused item is drawn at full size 1.0; on mobile
            // or with keyboard and mouse, every slot uses the inactive scale.
            float activeSize = FTConfig.MobileMode || FTConfig.kbMouseActive ? itemInactiveScale : 1.0f;
            float inactiveSize = itemInactiveScale;

            int leftIndex = CurrentItemIndex - 1;
            int rightIndex = CurrentItemIndex + 1;
            if (leftIndex < 0) leftIndex += itemLen;
            // Neighbours wrap: with 5 items and index 0, left is 4 and right is 1. With 2 items
            // and index 0, both neighbours are item 1.
            rightIndex %= itemLen;

            //改变图片位置
            var posEndArr = ItemPosFixed;
            var itemIndexArr = new int[]{leftIndex,CurrentItemIndex,rightIndex};
            //手机端直接设置所有的ui，电脑有键盘切换，只能设置当前的3个ui
            if (FTConfig.MobileMode || FTConfig.kbMouseActive)
            {
                // These modes show items 0, 1 and 2 in fixed slots instead of the focused item and
                // its neighbours.
                itemIndexArr = new int[]{0 ,1 ,2};
            }

            //设置ui的层次
            var goArr = new GameObject[3];
            for (int i = 0; i < itemIndexArr.Length; i++)
            {
                goArr[i] = ItemGoDic[itemIndexArr[i]];
                // Slot i gets depth base i+1, so the three slots stack left under centre under
                // right until MoveItem raises the focused one.
                SetItemDepth(itemIndexArr[i], i + 1, false, false); //0号通过mousemove来改变
            }

            //滚动切换时当前物品缩小重置
            if (offset != 0) activeSize = itemInactiveScale;
            // ItemShowSet still holds the previous three indices here, so newly arriving items
            // stay hidden until MoveItem updates the set.
            ScaleItem(activeSize, inactiveSize);
            StartCoroutine(MoveItem(goArr, posEndArr, itemIndexArr));
        }

        private void ScaleItem(float activeSize, float inactiveSize)
        {
            // Loops over ItemList.Length, which relies on RefreshItems having made a slot object
            // for every list index.
            for (int i = 0; i < ItemList.Length; i++)
            {
                //进行展示的物品才用缩放动画
                if (!ItemShowSet.Contains(i))
                {
                    ItemGoDic[i].transform.localScale = Vector3.zero;
                }
                else if (i == CurrentItemIndex) //仅surface获得焦点时增大
                {
                    ItemGoDic[i].transform.localScale = Vector3.one * activeSize;
                }
                else
                {
                    ItemGoDic[i].transform.localScale = Vector3.one * inactiveSize;
                }
            }
        }

        /// <summary>
        /// On desktop with a controller, tweens the three slot objects over ten frames, then snaps
        /// them, records the shown indices and settles scale and depth.
        /// </summary>
        IEnumerator MoveItem(GameObject[] goArr, Vector3[] posEnd, int[] newShowItemArr)
        {
            float scaleActive = 1.0f;
            float scaleInactive = itemInactiveScale;
            
            //手机端直接设置位置(包括不进行物品按钮的移动)
            if (FTConfig.MobileMode || FTConfig.kbMouseActive)
            {
                // Fixed-slot modes skip the tween and keep the centre slot at the inactive scale.
                scaleActive = itemInactiveScale;
            }
            //切换(在电脑端需要唤醒仅切换3个物品动画)
            else
            {
                int move = 1;
                int moveCount = 10;
                var posStart = new Vector3[goArr.Length];
                for (int i = 0; i < goArr.Length; i++)
                {
                    posStart[i] =  goArr[i].transform.localPosition;
                }

                while (move <= moveCount)
                {
                    yield return null;
                    for (int i = 0; i < goArr.Length; i++)
                    {
                        if(goArr[i] != null)
                        {
                            // Fraction runs 0.1, 0.2 … 1.0 over the ten frames, from wherever each
                            // object was when the move started.
                            goArr[i].transform.localPosition = Vector3.Lerp(posStart[i], posEnd[i], (move * 1.0f / (float)moveCount));
                        }
                    }
                    move++;
                }
            }

            //最后再保证归位(包括不进行物品按钮的移动)
            for (int i = 0; i < goArr.Length; i++)
            {
                // If an index repeats, the later slot's position wins: with 2 items and index 0,
                // item 1 ends at the right position.
                if(goArr[i] != null) goArr[i].transform.localPosition = posEnd[i];
            }

            //刷新新抵消展示
            ItemShowSet.Clear();
            for (int i = 0; i < newShowItemArr.Length; i++)
            {
                int itemId = newShowItemArr[i];
                // A HashSet collapses repeated indices, so with fewer than three items only the
                // distinct ones count as shown.
                ItemShowSet.Add(itemId);
            }

            ScaleItem(scaleActive, scaleInactive);

            //手机端直接设置所有的ui，电脑有键盘切换，只能设置当前的1个ui
            if(FTConfig.MobileMode || FTConfig.kbMouseActive)
            {
                for (int i = 0; i < 3; i++) 
                {
                    bool isFocus = ItemList[i] != null;
                    // On mobile, slots holding an item get the highlight tint and empty ones get
                    // the faded tint.
                    SetItemDepth(i, i + 1, false, isFocus);
                }
            }
            else
            {
                // Base depth 11 puts the focused item's layers at 11 to 15, above the other slots'
                // top layer at 3 + 4 = 7, and gives it the highlight tint.
                SetItemDepth(CurrentItemIndex, 11, true, false);
            }
        }

        //设置一个物品ui层次
        private void SetItemDepth(int itemIndex, int start, bool checkFocus, bool forceFocus)
        {
            // Stacks the slot's five child widgets at consecutive depths from start: bg, frame,
            // icon, label and cooldown shader.
            var itemGo = ItemGoDic[itemIndex];

            var bgSprite = FTHelper.FindChildNodeComponent<UISprite>(itemGo, "bg");
            bgSprite.depth = start;

            var item = FTHelper.FindChildNodeComponent<UISprite>(itemGo, "itemFrame");
            item.depth = start + 1;
            Color itemColor = new Color();
            // Highlighted frames get a warm opaque tint; all others are white at 40% alpha.
            if(forceFocus || (checkFocus && itemIndex == CurrentItemIndex))
            {
                itemColor = new Color(1.0f,0.972549f,0.76862746f,1);
            }
            else
            {
                itemColor = new Color(1,1,1,0.4f);
            }
            item.color = itemColor;

            var icon = FTHelper.FindChildNodeComponent<UITexture>(itemGo, "icon");
            icon.depth = start + 2;

            var label = FTHelper.FindChildNodeComponent<UILabel>(itemGo, "label");
            label.depth = start + 3;

            var shader = FTHelper.FindChildNodeComponent<UISprite>(itemGo, "shader");
            shader.depth = start + 4;
        }

        #endregion

        public void RefreshItems()
        {
            Hero hero = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
            if (hero == null) return;

            StopCoroutine("MoveObject");

            // Index i of this array is slot i; entries may be null for empty pocket slots.
            ItemList = GameFacade.GetBagMgr().GetItemArrOfPocket(hero.info.pocket);
            const int max = 3;

            // At least three slot objects are kept so the three positions and the mobile slots 0
            // to 2 always have an object.
            int maxLen = ItemList.Length > max ? ItemList.Length : max;

            bool reFocus = false;
            Dictionary<uint, float> oldItemCD = new Dictionary<uint, float>();
            for (int i = 0; i < maxLen; i++)
            {
                GameObject itemObj = null;
                if (ItemGoDic.ContainsKey(i))
                {
                    itemObj = ItemGoDic[i];
                }
                else
                {
                    itemObj = Instantiate(ItemPrefab);
                    itemObj.transform.SetParent(this.transform);
                    itemObj.transform.localScale = Vector3.zero;
                    itemObj.transform.localPosition = Vector3.zero;
                    itemObj.SetActive(true);
                    // Existing slot objects are reused by index, so slot objects are only added,
                    // and the refocus below runs only when one was created.
                    ItemGoDic[i] = itemObj;
                    if(FTConfig.MobileMode)
                    {
                        // Handlers are registered by method name, so DragOverItem and DragOutItem
                        // must keep these names.
                        uiGame.RegisterDragOver(itemObj, "DragOverItem", this);
                        uiGame.RegisterDragOut(itemObj, "DragOutItem", this);
                    }
                    
                    reFocus = true;
                }

                UITexture icon = FTHelper.FindChildNodeComponent<UITexture>(itemObj, "icon");
                UILabel label = FTHelper.FindChildNodeComponent<UILabel>(itemObj, "label");

                uint itemId = 0;
                string itemName = "";
                string itemNum = "";
                // Slots beyond the list or holding null show no icon, an empty count and name, and
                // id 0.
                bool needNull = i >= ItemList.Length;
                if (i < ItemList.Length)
                {
                    if(ItemList[i] == null)
                    {
                        needNull = true;
                    }
                    else
                    {
                        ItemData itemData = ItemList[i];
                        itemId = itemData.itemId;
                        ItemTable itemTable = TableService.GetItemTable(itemId);
                        FTConfig.SetItemTexture(icon, itemId, itemTable);
                        itemNum = itemData.num.ToString();
                        itemName = LocalizationService.GetItemName(itemTable);
                        if(ItemCDDic.ContainsKey(itemId))
                        {
                            // The remaining cooldown moves into the new dictionary under the same
                            // id. ItemShader looks up the field each frame, so an ongoing cooldown
                            // continues after a refresh.
                            oldItemCD.Add(itemId, ItemCDDic[itemId]);
                        }
                        else
                        {
                            oldItemCD.Add(itemId, 0);
                        }
                    }
                }

                if (needNull)
                {
                    icon.mainTexture = null;
                    icon.MarkAsChanged();
                }

                //修改数据
                FTHelper.FindChildNode(itemObj, "num").GetComponent<UILabel>().text = FTHelper.BoldText(itemNum);
                // The slot's id is stored in its name; the drag handlers parse it back, and "0"
                // marks an empty slot.
                itemObj.name = itemId.ToString();
                label.text = itemName;
                // Clears the cooldown overlay; a running ItemShader sets it again on its next
                // frame.
                FTHelper.FindChildNodeComponent<UISprite>(itemObj, "shader").fillAmount = 0;
            }

            ItemCDDic = oldItemCD;

            //物品发生改版
            if (reFocus)
            {
                FocusItem(0);
            }
        }

        #region 手机端触摸事件

        public void DragOverItem(GameObject go)
        {
            // The name was set by RefreshItems to the slot's item id, so id 0 means the drag is
            // over an empty slot.
            uint id = uint.Parse(go.name);
            if(id > 0)
            {
                selectedItemId = id;
                uiGame.UIFocus(go, true);
            }
        }

        public void DragOutItem(GameObject go)
        {
            uint id = uint.Parse(go.name);
            // Only clears the selection if the drag leaves the same item that set it, so leaving
            // another slot does nothing.
            if(id > 0 && selectedItemId == id)
            {
                selectedItemId = 0;
                uiGame.UIFocus(go, false);
            }
        }

        #endregion

        #region 对于物品使用
        public void UseItemOfCurrent()
        {
            UseItemOfIndex(CurrentItemIndex);
        }

        public void UseItemOfIndex(int index)
        {
            if(ItemList != null && index >= 0 && index < ItemList.Length && ItemList[index] != null)
            {
                uint id = ItemList[index].itemId;
                // Id 0 or a positive remaining cooldown blocks use; RefreshItems gave every listed
                // id an entry, so the lookup has a key.
                if(id <= 0 || ItemCDDic[id] > 0) return;
                // The cooldown animation starts only if the bag manager reports that the item was
                // consumed.
                if (GameFacade.GetBagMgr().UseConsumItem(id))
                {
                    StartCoroutine(ItemShader(id, index));
                }
            }
        }

        public void UseItemOfId()
        {
            if(selectedItemId > 0)
            {
                uint id = selectedItemId;
                // The selection is cleared before use, so one drag-over allows at most one use.
                selectedItemId = 0;

                if(id <= 0 || ItemCDDic[id] > 0) return;
                if (GameFacade.GetBagMgr().UseConsumItem(id))
                {
                    int index = -1;
                    // The first slot holding that id gets the cooldown overlay.
                    for (int i = 0; i < ItemList.Length; i++)
                    {
                        if(ItemList[i] != null && ItemList[i].itemId == id)
                        {
                            index = i;
                            break;
                        }
                    }

                    if(index >= 0)
                    {
                        StartCoroutine(ItemShader(id, index));
                    }
                }
            }
        }

        //物品冷却动画
        IEnumerator ItemShader(uint itemId, int itemIndex)
        {
            // Ids with no entry have no cooldown to run, so the coroutine ends at once.
            if(!ItemCDDic.ContainsKey(itemId)) yield break;

            //进入冷却
            ItemCDDic[itemId] = itemCDTime;
            UISprite sprite = FTHelper.FindChildNodeComponent<UISprite>(ItemGoDic[itemIndex], "shader");

            while(ItemCDDic[itemId] > 0)
            {
                yield return null;
                if (!FTConfig.stopTimeFlag)
                {
                    // Fill is remaining over total: with a 5 second cooldown, after 2.5 seconds
                    // the fill is 0.5. Nothing counts down while FTConfig.stopTimeFlag is set.
                    sprite.fillAmount = ItemCDDic[itemId] / itemCDTime;

                    ItemCDDic[itemId] -= Time.deltaTime;
                }
            }
            // Decrementing can overshoot below zero, so the value and fill are pinned to exactly
            // 0, which re-enables use.
            ItemCDDic[itemId] = 0;
            sprite.fillAmount = 0;
        }

        #endregion
        protected void PlayEvent(EventData eventData)
        {
            // Copies the event data's events into a new RunNeed and passes it to the event
            // manager.
            RunNeed runNeed = new RunNeed();
            runNeed.events = new List<BaseEvent>();
            runNeed.events.AddRange(eventData.events);
            GameFacade.GetEventMgr().Play(runNeed, true);
        }
    }
}
