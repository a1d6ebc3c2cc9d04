/*
 * Runs a trade screen between the player and one merchant, identified by the character id in
 * data[0]. Init restocks the merchant's DealInfo once per in-game day and snapshots the player's
 * bag into playerItems. Each tab switch rebuilds both grids from those lists. Picking an item
 * opens the quantity box, and every quantity change recomputes the pending gold in HandleCost.
 * After confirmation, DealAction moves items and gold between the bag and DealInfo. It remembers
 * the side and row, then rebuilds, so the same slot is selected again.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UIDeal : UITabNoChild
    {
        [Header("商人名字")]
        public UILabel bussinessNameLabel;

        [Header("剩余金钱")]
        public UILabel[] surplus_Money;
        public UILabel cost_Money;

        [Header("折扣")]
        public UILabel discount_Money;

        [Header("按钮")]
        public UILabelButton dealBtn;

        [Header("交易计算")]
        public Transform countParent;

        [Header("物品描述")]
        public Transform describeParent;

        /// <summary>
        /// Types loaded from the bag into playerItems; Init swaps this to 装饰 only for merchant 166.
        /// </summary>
        private EItemType[] itemeTypeArr = new EItemType[] { EItemType.消耗, EItemType.材料 };

        /// <summary>
        /// B holds the merchant's goods and P the player's; dealCharacter 0 or 1 picks between
        /// them.
        /// </summary>
        private UIGridScroll itemGridScrollB;
        private UIGridScroll itemGridScrollP;
        private UIDescribe itemDescribe;
        private UIListFrame bussinessListFrame;
        private UIListFrame playerListFrame;

        /// <summary>
        /// Remembered across rebuilds: the side (0 merchant, 1 player) and the row y of the last
        /// traded item. -1 means nothing has been traded yet.
        /// </summary>
        private int selectedItemIndex = -1;
        private int selectedCharacter = -1;

        private int nowBusinessMan;
        private string bussinessName;
        private List<ItemData> playerItems = new List<ItemData>();
        /// <summary>
        /// Net gold change for the player from the pending trade: positive when selling, negative
        /// when buying.
        /// </summary>
        private int cost_Money_Wait;

        private UIInteractiveItem selectedInteractive;
        private DealInfo dealInfo;

        /// <summary>
        /// Set when a trade spends gold; Close reads it to pick the murmur condition.
        /// </summary>
        private bool buyItem;

        public override void Init(params object[] data)
        {
            frameName = EUIText.交易;
            frameIcon = "标题交易";

            maxTabIndex = tabArr.Length - 1;

            nowBusinessMan = (int)data[0];

            //彩蛋商人
            if ( nowBusinessMan == 166)
            {
                itemeTypeArr = new EItemType[] { EItemType.装饰 };
                // Only tab 0, which lists every type, is reachable for this merchant.
                maxTabIndex = 0;
            }

            itemGridScrollB = CreateGridScroll(leftGridTransArr[0]);
            itemGridScrollP = CreateGridScroll(rightGridTransArr[0]);

            dealInfo = sceneProxy.DealData.GetInfo(nowBusinessMan);
            DealTable dealTable = ConfigDataManager.GetDataById<DealTable>((uint)nowBusinessMan);
            // Restock happens when the stored day differs from the current day. Normal goods and
            // merchant money are replaced on each restock. Unique goods are filled only while
            // uniqueDeal is false, then kept across later restocks.
            if (sceneProxy.CurrentDay != dealInfo.refreshDay)
            {
                dealInfo.itemDatas = new List<ItemData>();
                string norlmalItem = dealTable.normalItem;
                string uniqueItem = dealTable.uniqueItem;
                // Demo builds read the trial item strings instead.
                if (FTConfig.IsDemo)
                {
                    norlmalItem = dealTable.trialNormal;
                    uniqueItem = dealTable.trialUnique;
                }
                dealInfo.AddItem(norlmalItem, EBusinessManItemType.一般物品);
                if (!dealInfo.uniqueDeal)
                {
                    dealInfo.uniqueItemDatas = new List<ItemData>();
                    if (!string.IsNullOrEmpty(uniqueItem))
                    {
                        dealInfo.AddItem(uniqueItem, EBusinessManItemType.唯一物品);
                    }
                    dealInfo.uniqueDeal = true;
                }
                dealInfo.money = dealTable.money;
                dealInfo.refreshDay = sceneProxy.CurrentDay;
            }

            CharacterTable bussinessTable = TableService.GetCharacterTable((uint)nowBusinessMan);
            bussinessName = LocalizationService.GetCharacterName(bussinessTable);
            bussinessNameLabel.text = FTHelper.BoldText(bussinessName);
            InitPlayerBag();

            //商人不显示金钱
            surplus_Money[0].gameObject.SetActive(false);
            // Only the player's gold is shown; the merchant's money label is hidden.
            surplus_Money[1].text = FTHelper.BoldText(sceneProxy.PlayerData.goldCoin.ToString());
            base.Init(data);
            // No item is selected yet, so this keeps the quantity box closed.
            EnableDeal(false);
        }

        protected override void Show()
        {
            base.Show();
            dealBtn.RegisterMouseEvent(this, DealAction);
        }

        public override void Close(GameObject go = null)
        {
            // With a controller active, closing while the quantity box is open only closes the box
            // and plays a sound, so a back press leaves quantity entry first.
            if (FTConfig.handlerActive && enableChoosNum)
            {
                EnableDeal(false);
                AudioSystem.Get().PlayClipByVolumePercent(304u, 1f, false, EAudioType.音效, 0f);
                return;
            }

            if (UIService.Instance.HasOtherFuntionUIOpened(_UIName))
            {
                hideInfoUI = false;
            }
            base.Close(go);
            //这里是对UIService.TryShowBuyItemNotic()逻辑的补充处理：如果没有购买东西则判断酒馆购买历史怎么样
            if ( !buyItem ) {
                EMurmurOpenType mot = EMurmurOpenType.交易不购买吃的;
                if ( nowBusinessMan == 104 || nowBusinessMan == 166 ) {
                    mot = EMurmurOpenType.交易不购买物品;
                }
                GameFacade.GetDialogueMgr().HitMurmurCondition(mot);
            }
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            interactiveSwitchType = EInteractiveSwitchType.宽松;
            int width = 600;
            (frameMono as UIFrameHandheld).SetPanel(width);
            itemGridScrollB.InitGoodDefault(width);
            itemGridScrollP.InitGoodDefault(width);
            countParent.localPosition = new Vector3(0, -320, 0);
            describeParent.localPosition = new Vector3(0, 110, 0);
            itemDescribe = CreateDescribe(describeParent, basePanel.depth + 1, 510, 490, 150, false, false, EDescribeBgStyle.角);
            itemDescribe.AddBgAlpha();
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();
            bussinessNameLabel.transform.parent.gameObject.SetActive(false);
            surplus_Money[1].transform.parent.parent.localPosition = new Vector3(0f, 155f, 0f);

            itemGridScrollB.InitGoodDefault(600);
            itemGridScrollP.InitGoodDefault(600);

            int listHeight1 = 400;
            int listHeight2 = 400;
            int listHeight3 = 300;
            int describeHeight1 = 520;
            // Heights are divided by steamDeckScale and rounded up. For example, a scale of 1.25
            // turns 400 into 320 and 520 into 416. Both grids shift left and the centre column
            // shifts right.
            if (FTConfig.isSteamDeck)
            {
                //steamdeck另一种适配
                listHeight1 = Mathf.CeilToInt(listHeight1 / FTConfig.steamDeckScale);
                listHeight2 = Mathf.CeilToInt(listHeight2 / FTConfig.steamDeckScale);
                listHeight3 = Mathf.CeilToInt(listHeight3 / FTConfig.steamDeckScale);
                describeHeight1 = Mathf.CeilToInt(describeHeight1 / FTConfig.steamDeckScale);
                float leftOffset = FTConfig.GetScaleOffsetX(200);
                float rightOffset = FTConfig.GetScaleOffsetX(800);
                leftGridTransArr[0].localPosition += new Vector3(-leftOffset, 0);
                rightGridTransArr[0].localPosition += new Vector3(-leftOffset, 0);
                centerTransArr[0].localPosition += new Vector3(rightOffset, 0);
            }

            UIFrameDesktop frameDesktop = frameMono as UIFrameDesktop;
            bussinessListFrame = frameDesktop.CreateListFrame(leftGridTransArr[0], 650, listHeight1, this, itemGridScrollB.scrollView, itemGridScrollB.scrollBar);
            frameDesktop.SetListTitle(bussinessListFrame, EUIText.None, null, bussinessName);
            playerListFrame = frameDesktop.CreateListFrame(rightGridTransArr[0], 650, listHeight2, null, itemGridScrollP.scrollView, itemGridScrollP.scrollBar);
            frameDesktop.SetListTitle(playerListFrame, EUIText.背包, "标题背包");
            var countListFrame = frameDesktop.CreateListFrame(countParent, 550, listHeight3);
            frameDesktop.SetListTitle(countListFrame, EUIText.交易额, "钱袋子");

            //交易额填充颜色
            FTHelper.FindChildNode(countParent.gameObject, "交易额").gameObject.SetActive(false);
            numSlider.transform.GetComponent<UITexture>().color = FTConfig.uiDesktopSilverColor;

            itemDescribe = CreateDescribe(describeParent, basePanel.depth + 1, 600, describeHeight1, 150, false, false, EDescribeBgStyle.角);
        }

        
        protected override void Update()
        {
            base.Update();
            //一些额外设置
            if (FTConfig.MobileMode)
            {
                // Mobile mode skips the confirm-key and right-stick handling below.
                return;
            }
            // The first confirm press opens the quantity box; the next press clicks the deal
            // button.
            if (InputService.CheckUIOK())
            {
                if (!enableChoosNum)
                {
                    EnableDeal(true);
                }
                else
                {
                    dealBtn.Click();
                }
            }
            float v = HandleInput.GetRightStickV();
            if (v != 0)
            {
                itemDescribe.Scroll(v * FTConfig.RightStickScroll);
            }
        }

        public override bool SwitchTab(int tabIndex)
        {
            bool flag = base.SwitchTab(tabIndex);
            if (flag)
            {
                // Lists are rebuilt only when the base class accepted the tab change.
                CreateListByTab();
            }

            return flag;
        }

        public override void ChangeNumber(int offset)
        {
            base.ChangeNumber(offset);
            // Recomputing after each change keeps the cost labels and the deal button's state in
            // step with chooseNum.
            HandleCost();
        }

        public override void UpdateNumber()
        {
            base.UpdateNumber();
            HandleCost();
        }

        private void InitPlayerBag()
        {
            // A snapshot of the bag as new ItemData copies, one per bag entry for each type in
            // itemeTypeArr. It is retaken after every trade.
            playerItems.Clear();
            foreach (var t in itemeTypeArr)
            {
                GameFacade.GetBagMgr().GetItemListByType(t).ForEach(i => playerItems.Add(new ItemData(i.itemId, i.num, i.itemType)));
            }
        }

        private void CreateListByTab()
        {
            itemGridScrollB.Clear();
            itemGridScrollP.Clear();
            // Clearing this lets CreateItemList find the remembered side and row again during the
            // rebuild.
            selectedInteractive = null;

            // Tab 0 lists every type and tabs 1 and 2 filter to 消耗 and 材料; any other index builds
            // empty lists.
            switch (nowTabIndex)
            {
                case 0:
                    CreateListByType(EItemType.None);
                    break;
                case 1:
                    CreateListByType(EItemType.消耗);
                    break;
                case 2:
                    CreateListByType(EItemType.材料);
                    break;
            }

            itemGridScrollB.ReposInteractivsScroll();
            itemGridScrollP.ReposInteractivsScroll();
            List<UIInteractive> allList = new List<UIInteractive>();
            allList.AddRange(itemGridScrollB.interactiveList);
            allList.AddRange(itemGridScrollP.interactiveList);

            // Selection is restored in this order: the exact remembered item, then the remembered
            // side (falling back to 0, 0), then the default.
            if (selectedInteractive != null)
            {
                nowUIInteractive = null;
                InteractiveUIInit(allList, false);
                SetNowUIInteractive(selectedInteractive, false);
                if (selectedCharacter == 1)
                {
                    itemGridScrollP.Scroll(selectedInteractive, true);
                }
                else
                {
                    itemGridScrollB.Scroll(selectedInteractive, true);
                }
            }
            else if (selectedCharacter != -1)
            {
                nowUIInteractive = null;
                InteractiveUIInit(allList, false);
                if (!SwitchToUIInteractive(selectedCharacter, 0))
                {
                    SwitchToUIInteractive(0, 0);
                }
            }
            else
            {
                InteractiveUIInit(allList, true);
            }

            // With no items on either side, the description is cleared and the quantity box stays
            // closed.
            if (allList.Count == 0)
            {
                Describe(0);
                EnableDeal(false);
            }
        }

        /// <summary>
        /// Row counters for CreateItemList, reset on every build. yArr keeps one counter per side
        /// for handheld; y is one shared counter for desktop.
        /// </summary>
        private int[] yArr;
        private int y;
        private void CreateListByType(EItemType itemType)
        {
            yArr = new int[2];
            y = 0;
            // Merchant goods are listed only when the trader is allowed; the player's items are
            // always listed.
            if (sceneProxy.OpenData.CheckTraderAllow(nowBusinessMan))
            {
                CreateItemList(dealInfo.itemDatas, itemType, 0, EBusinessManItemType.一般物品);
                CreateItemList(dealInfo.uniqueItemDatas, itemType, 0, EBusinessManItemType.唯一物品);
                CreateItemList(dealInfo.systemItemDatas, itemType, 0, EBusinessManItemType.系统投放物品);
            }

            CreateItemList(playerItems, itemType, 1, EBusinessManItemType.一般物品);
        }

        private void CreateItemList(List<ItemData> itemList, EItemType itemType, int character, EBusinessManItemType businessManItemType)
        {
            if (itemList == null || itemList.Count == 0)
            {
                return;
            }
            UIGridScroll gridScroll = character == 1 ? itemGridScrollP : itemGridScrollB;

            for (int i = 0; i < itemList.Count; i++)
            {
                ItemData itemData = itemList[i];
                // None matches every type; entries with zero quantity are skipped.
                if (itemType == EItemType.None || itemData.itemType == itemType)
                {
                    if (itemData.num > 0)
                    {
                        ItemTable itemTable = TableService.GetItemTable(itemData.itemId);
                        // The player sells at half the table price with integer division, so price
                        // 25 is shown as 12.
                        int price = character == 1 ? itemTable.price / 2 : itemTable.price;
                        var interactiveItem = gridScroll.CreateInteractiveGood<UIInteractiveItem>(itemTable, itemData.num, price);
                        interactiveItem.num = itemData.num;
                        interactiveItem.itemType = itemData.itemType;
                        interactiveItem.businessManItemType = businessManItemType;
                        interactiveItem.dealCharacter = character;
                        // Handheld places the sides in two columns (x = side), each with its own
                        // row count. Desktop uses one column whose rows continue across all
                        // merchant lists and then the player's. So with 3 merchant goods, the
                        // first player item gets y 3.
                        if (FTConfig.HandheldMode)
                        {
                            interactiveItem.x = character;
                            interactiveItem.y = yArr[character];
                            yArr[character]++;
                        }
                        else
                        {
                            interactiveItem.x = 0;
                            interactiveItem.y = y;
                            y++;
                        }

                        // Matches the side and row saved by DealAction, so the same slot is
                        // reselected even if a different item now fills it.
                        if (selectedCharacter == character && selectedItemIndex == interactiveItem.y)
                        {
                            selectedInteractive = interactiveItem;
                        }

                        RegisterAllEvent(interactiveItem);
                    }
                }
            }
        }

        /// <summary>
        /// 计算交易额，计算是否能交易
        /// </summary>
        private void HandleCost()
        {
            cost_Money_Wait = 0;
            int cost = 0;
            discount_Money.gameObject.SetActive(false);

            // nowUIInteractive must be a UIInteractiveItem. The amount comes from the table price
            // times chooseNum, not from the shown price.
            UIInteractiveItem interactiveItem = (UIInteractiveItem)nowUIInteractive;
            ItemTable itemTable = TableService.GetItemTable(interactiveItem.id);
            switch (interactiveItem.dealCharacter)
            {
                case 0:
                    cost += itemTable.price * chooseNum; // -
                    break;
                case 1:
                    // For a sale, the multiply comes before halving: price 25 × 3 = 75, halved to
                    // 37.
                    cost_Money_Wait += itemTable.price * chooseNum / 2; // +
                    break;
            }

            //换算出商人和主角的 砍价之间的差距
            int bargain = Mathf.FloorToInt(sceneProxy.StyleAttribute.kanJia * 0.1f);
            if (bargain > 0 && cost > 0)
            {
                if (bargain > 5)
                {
                    bargain = 5;
                }
                discount_Money.gameObject.SetActive(true);
                // The main label shows the undiscounted amount, and discount_Money shows the
                // corrected one.
                cost_Money.text = FTHelper.BoldText((cost_Money_Wait - cost).ToString());  //赋予基础交易额
                float discount = bargain * 0.1f;  //计算出主角砍价减少商人的折扣百分比
                discount = 1f - discount;
                cost_Money_Wait -= Mathf.CeilToInt(cost * discount); //应该花的钱修正
                discount_Money.text = cost_Money_Wait.ToString();
            }
            else
            {
                cost_Money_Wait -= cost;
                // Gains are shown with a leading plus sign; costs and zero are shown as they are.
                cost_Money.text = FTHelper.BoldText(cost_Money_Wait <= 0 ? cost_Money_Wait.ToString() : "+" + cost_Money_Wait);
            }

            // The button is active when the gold owed does not exceed the player's coins. A sale
            // always passes, because -cost_Money_Wait is then zero or negative.
            bool flag = -cost_Money_Wait <= sceneProxy.PlayerData.goldCoin;
            dealBtn.Active(flag, true);
        }

        public void DealAction()
        {
            // Nothing changes until the player confirms in the global tip; cancelling only logs.
            UIService.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作确认), LocalizationService.GetUIText(EUIText.是否确定交易), () =>
            {
                UIInteractiveItem interactiveItem = (UIInteractiveItem)nowUIInteractive;
                // Side and row are saved before the rebuild so CreateItemList can reselect the
                // same slot.
                selectedCharacter = interactiveItem.dealCharacter;
                selectedItemIndex = interactiveItem.y;

                switch (interactiveItem.dealCharacter)
                {
                    case 0: // 商品传到玩家背包，同时加入交易事实
                        GameFacade.GetBagMgr().IncreaseItemInBag(interactiveItem.id, chooseNum, interactiveItem.itemType);
                        dealInfo.RemoveItem(interactiveItem.id, chooseNum, interactiveItem.itemType, interactiveItem.businessManItemType);
                        break;
                    case 1: //玩家物品传到商品仓库，同时减少交易事实
                        GameFacade.GetBagMgr().DecreaseItemInBag(interactiveItem.id, chooseNum, interactiveItem.itemType);
                        dealInfo.AddItem(interactiveItem.id, chooseNum, interactiveItem.itemType, interactiveItem.businessManItemType);
                        break;
                }

                // Gold moves as item 999 of type 金币. buyItem is set only when gold is spent.
                if (cost_Money_Wait > 0)
                {
                    GameFacade.GetBagMgr().IncreaseItemInBag(999, cost_Money_Wait, EItemType.金币);
                }
                else if (cost_Money_Wait < 0)
                {
                    //商店购物
                    GameFacade.GetBagMgr().DecreaseItemInBag(999, -cost_Money_Wait, EItemType.金币);
                    buyItem = true;
                }

                // Merchant money moves opposite to the player's: a sale of +37 lowers it by 37,
                // and a purchase of -70 raises it by 70.
                dealInfo.money -= cost_Money_Wait;
                surplus_Money[0].text = dealInfo.money.ToString();
                surplus_Money[1].text = sceneProxy.PlayerData.goldCoin.ToString();
                cost_Money.text = FTHelper.BoldText("0");
                discount_Money.gameObject.SetActive(false);
                // The bag is snapshotted again before rebuilding, so the lists show the post-trade
                // counts.
                InitPlayerBag();
                CreateListByTab();
            }, () =>
            {
                Debug.Log("取消交易");
            }, true);
        }

        private void Describe(uint id)
        {
            string name = "";
            string describe = "";
            // An id of 0 clears the panel without loading a table or texture.
            if (id > 0)
            {
                ItemTable itemTable = TableService.GetItemTable(id);
                name = LocalizationService.GetItemName(itemTable);
                describe = LocalizationService.GetItemDescribe(itemTable);

                itemDescribe.SetItemTexture(id, itemTable);
            }
            itemDescribe.SetInfo(name, describe);
        }

        private void EnableDeal(bool flag)
        {
            // Without a selected item the box always stays closed, whatever flag is passed.
            if (selectedInteractive == null)
            {
                flag = false;
            }
            countParent.gameObject.SetActive(flag);
            enableChoosNum = flag;
            // While the box is open, cross and joystick movement are blocked so input goes to the
            // quantity.
            forbiddenCrossMove = flag;
            forbiddenJoystickMove = flag;
            if (flag)
            {
                UIInteractiveItem interactiveItem = selectedInteractive;
                // Selling hides the owned count. Buying shows how many of that item and type the
                // player holds: the first matching entry, or 0 if there is none.
                if (interactiveItem.dealCharacter == 1)
                {
                    hasNumTitle.gameObject.SetActive(false);
                    numParent.transform.localPosition = Vector3.zero;
                    dealBtn.transform.localPosition = new Vector3(0, -80, 0);
                }
                else
                {
                    hasNumTitle.gameObject.SetActive(true);
                    numParent.transform.localPosition = new Vector3(0, 30, 0);
                    dealBtn.transform.localPosition = new Vector3(0, -95, 0);
                    int hasCount = 0;
                    foreach (ItemData itemData in playerItems)
                    {
                        if (itemData.itemId == interactiveItem.id && itemData.itemType == interactiveItem.itemType)
                        {
                            hasCount = itemData.num;
                            break;
                        }
                    }
                    SetHasNum(hasCount, -30);
                }
            }
        }

        public override void Trigger(GameObject obj)
        {
            // The first trigger on an item opens the quantity box with a sound; later triggers go
            // to the base handler.
            if (!enableChoosNum)
            {
                EnableDeal(true);
                AudioSystem.Get().PlayClipByVolumePercent(319u, 1f, false, EAudioType.音效, 0f);
                return;
            }
            base.Trigger(obj);
        }

        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);
            UIInteractiveItem interactive = obj.GetComponent<UIInteractiveItem>();
            if (interactive != null)
            {
                selectedInteractive = interactive;
                Describe(interactive.id);
                dealBtn.SetText(interactive.dealCharacter == 0 ? EUIText.购买 : EUIText.出售);
                // The quantity cap is the stack size on the picked side, and the number input is
                // enabled only when it is above zero.
                maxMakingNum = interactive.num;
                EnableNumber(maxMakingNum > 0);
                EnableDeal(FTConfig.kbMouseActive); //手柄不直接开启数量框
                HandleCost();

                if (interactive.dealCharacter == 1)
                {
                    itemGridScrollP.Scroll(interactive, false);
                }
                else
                {
                    itemGridScrollB.Scroll(interactive, false);
                }

                // On desktop, the picked side's list frame is highlighted and the other is shown
                // as 相对凹陷.
                if (!FTConfig.HandheldMode)
                {
                    bussinessListFrame.SetFrameStyle(interactive.dealCharacter == 1 ? EFrameStyle.相对凹陷 : EFrameStyle.高亮);
                    playerListFrame.SetFrameStyle(interactive.dealCharacter == 1 ? EFrameStyle.高亮 : EFrameStyle.相对凹陷);
                }
            }
        }

        public override void EndPickOn(GameObject obj)
        {
            base.EndPickOn(obj);
            // Leaving an item always closes the quantity box.
            EnableDeal(false);
        }
    }
}
