/*
 * Runs the tabbed bag screen: Init pauses the game, builds the item grid and description panel,
 * and sorts the bag's items into per-type lists, and each tab rebuilds the grid from the list for
 * its item type. Picking an item fills the description, decides whether the use button shows, what
 * it says and whether it is locked, and stores the item as selectedItem. The button, or UI-OK in
 * Update, runs UseItem, which acts by item type and on success calls RefreshUI to reload the lists
 * and find the same item again by its stored id. Close resumes the game.
 */
using Stars;
using UnityEngine;
using System.Collections.Generic;

namespace LORVETRO
{
    public class UIBag : UITabNoChild
    {
        public Transform describeParent;
        public UILabel Money;
        //按钮
        public UILabelButton useBtn;
        /// <summary>
        /// Item the use button acts on; PickOn sets it for usable types, CreateItem resets it and
        /// then points it at the rebuilt cell whose id matches selectedInteractiveId.
        /// </summary>
        private UIInteractiveItem selectedItem = null;
        /// <summary>
        /// Id of the last usable item picked; unlike selectedItem it survives grid rebuilds, which
        /// is how RefreshUI finds the same item again.
        /// </summary>
        private uint selectedInteractiveId;
        private UIGridScroll itemGridScroll;
        private UIDescribe itemDescribe;
        //背包数据
        List<ItemData> itemDatas = new List<ItemData>();
        /// <summary>
        /// Filled by InitItem; some EItemType values share a list, e.g. 饰品 items land in zhuangBei
        /// and 食谱 items in zhenGui.
        /// </summary>
        List<ItemTable> xiaoHao = new List<ItemTable>();
        List<ItemTable> caiLiao = new List<ItemTable>();
        List<ItemTable> zhenGui = new List<ItemTable>();
        List<ItemTable> zhuangBei = new List<ItemTable>();
        List<ItemTable> liaoLi = new List<ItemTable>();


        public override void Init(params object[] data)
        {
            //游戏暂停
            Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(true);
            //游戏其他变量设置
            frameName = EUIText.背包;
            frameIcon = "标题背包";
            tabSpace = 250;
            // Highest valid tab index, one less than the tab count; GetItemType handles indexes 0
            // to 4.
            maxTabIndex = tabArr.Length - 1;
            hasChoosNum = false;
            //列表
            itemGridScroll = CreateGridScroll(leftGridTransArr[0]);
            //创建介绍组件
            itemDescribe = CreateDescribe(describeParent, basePanel.depth + 1, 600, 650, 150, true, false, EDescribeBgStyle.角);
            itemDescribe.SetButton(useBtn.transform);
            itemDescribe.AddBgAlpha();
            // CreateItem takes its rows from the per-type lists, so they are filled before
            // base.Init and before any tab is built.
            InitItem();

            // The mediator lets a UI_BAG_REFRESH notification reach RefreshUI while this screen is
            // open.
            CurMediator = new UIBagMediator(UIBagMediator.NAME, this);
            base.Init(data);
            //注册按钮
            useBtn.RegisterMouseEvent(this, UseItem);
        }


        private void InitItem()
        {

            // Cleared first so repeated calls from RefreshUI do not add the same rows twice.
            xiaoHao.Clear();
            caiLiao.Clear();
            zhenGui.Clear();
            zhuangBei.Clear();
            liaoLi.Clear();
            //刷新仓库数据
            itemDatas = GameFacade.GetBagMgr().GetALLItemList();
            // The same gold amount is also shown in the desktop list title, where this label is
            // hidden.
            Money.text = FTHelper.BoldText(sceneProxy.PlayerData.goldCoin + "");
            //加载到各个链表中
            foreach (ItemData itemData in itemDatas)
            {
                // Lists hold table rows, not ItemData; CreateItem reads each count back from the
                // bag by id. Rows with choosable 0 never reach any tab.
                ItemTable itemTable = TableService.GetItemTable(itemData.itemId);
                if (itemTable.choosable == 0) continue;
                switch (itemData.itemType)
                {
                    case EItemType.消耗:
                        xiaoHao.Add(itemTable);
                        break;
                    case EItemType.材料:
                        caiLiao.Add(itemTable);
                        break;
                    case EItemType.珍贵:
                        zhenGui.Add(itemTable);
                        break;
                    case EItemType.装备:
                        zhuangBei.Add(itemTable);
                        break;
                    case EItemType.料理:
                        liaoLi.Add(itemTable);
                        break;
                    case EItemType.饰品:
                        zhuangBei.Add(itemTable);
                        break;
                    case EItemType.食谱:
                        zhenGui.Add(itemTable);
                        break;
                    // Types with no case here never appear in any tab.
                    default:
                        break;
                }

            }
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            // The handheld layout uses one 800-wide content area for both the frame panel and the
            // grid cells.
            int contentW = 800;
            ((UIFrameHandheld)frameMono).SetPanel(contentW, 90, 70);
            itemGridScroll.InitGoodDefault(contentW);
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();
            // On desktop the grid cells are 600 wide inside a 650 by 600 list frame, whose title
            // carries the gold amount instead of the Money label.
            itemGridScroll.InitGoodDefault(600);
            UIFrameDesktop frameDesktop = (UIFrameDesktop)frameMono;
            UIListFrame listFrame = frameDesktop.CreateListFrame(leftGridTransArr[0], 650, 600
                , this, itemGridScroll.scrollView, itemGridScroll.scrollBar);
            frameDesktop.SetListTitle(listFrame, EUIText.None, "钱袋子", sceneProxy.PlayerData.goldCoin + "");
            Money.transform.parent.gameObject.SetActive(false);
            // Moves the two columns apart, the grid left by the scaled offset for 400 and the
            // right panel right by the scaled offset for 800; their sizes stay the same.
            if (FTConfig.isSteamDeck)
            {
                //蒸汽甲板
                float offsetX = FTConfig.GetScaleOffsetX(400);
                float offsetX2 = FTConfig.GetScaleOffsetX(800);
                leftGridTransArr[0].localPosition += new Vector3(-offsetX, 0, 0);
                rightTransArr[0].localPosition += new Vector3(offsetX2, 0, 0);
            }
        }
        protected override void Update()
        {
            // While an option selector is open nothing runs here, not even base.Update, so its
            // input is not taken by this screen too.
            if (UIService.IsOptionSelectorOpen)
            {
                return;
            }
            base.Update();
            // In mobile mode only base.Update runs; the rest handles controller and keyboard
            // input.
            if (FTConfig.MobileMode)
            {
                return;
            }
            if (InputService.CheckUIOK())
            {
                useBtn.Click();
            }
            float rightStickV = HandleInput.GetRightStickV();
            if (rightStickV != 0)
            {
                // Scroll amount is FTConfig.RightStickScroll times the stick value, so a stick
                // value of -0.5 scrolls half a step the other way.
                itemDescribe.Scroll(FTConfig.RightStickScroll * rightStickV);
            }
        }
        public override void Close(GameObject go = null)
        {
            base.Close(go);
            //取消游戏暂停
            Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(false);
        }
        public void RefreshUI()
        {
            //隐藏详情
            Describe(null);
            InitItem();
            // Rebuilds the current tab; CreateItem sets selectedItem only if a new cell has the
            // stored id.
            CreateItem(GetItemType(nowTabIndex));
            if (selectedItem != null)
            {
                // nowUIInteractive still refers to a cell from before the rebuild, so it is
                // cleared before the matching new cell is focused without default selection.
                nowUIInteractive = null;
                InteractiveUIInit(itemGridScroll.interactiveList, false);
                SetNowUIInteractive(selectedItem, false);
            }
            else
            {
                // With no match, the rebuilt list gets its default interactive setup.
                InteractiveUIInit(itemGridScroll.interactiveList);
            }
        }

        public override bool SwitchTab(int tabIndex)
        {
            // Rebuilds only when the base reports a change, so choosing the tab already open keeps
            // the grid and description.
            bool changeFlag = base.SwitchTab(tabIndex);
            if (changeFlag)
            {
                //隐藏详情
                Describe(null);
                // A selection carries over only if the stored id also occurs in the new tab.
                CreateItem(GetItemType(tabIndex));
                InteractiveUIInit(itemGridScroll.interactiveList);
            }
            return changeFlag;
        }

        private EItemType GetItemType(int tabIndex)
        {
            // Tab order is 0 消耗, 1 料理, 2 装备, 3 材料, 4 珍贵; any other index gives None.
            switch (tabIndex)
            {
                case 0:
                    return EItemType.消耗;
                case 1:
                    return EItemType.料理;
                case 2:
                    return EItemType.装备;
                case 3:
                    return EItemType.材料;
                case 4:
                    return EItemType.珍贵;
                default:
                    return EItemType.None;
            }
        }
        private List<ItemTable> GetItemTable(EItemType itemType)
        {
            // Returns the list field itself; any type without a case, including None, gives null.
            switch (itemType)
            {
                case EItemType.消耗:
                    return xiaoHao;
                case EItemType.材料:
                    return caiLiao;
                case EItemType.珍贵:
                    return zhenGui;
                case EItemType.装备:
                    return zhuangBei;
                case EItemType.料理:
                    return liaoLi;
                default:
                    return null;
            }
        }
        //生成物品栏
        private void CreateItem(EItemType itemType)
        {
            // Rebuilds the grid for one type, one cell per list row stacked with x 0 and y
            // counting from 1 in list order, so the third row gets y 3.
            itemGridScroll.Clear();
            List<ItemTable> itemTables = GetItemTable(itemType);
            int i = 1;
            UIInteractiveItem interactiveItem;
            // Reset here so a selection from another tab or an item no longer in the list is not
            // kept; if no cell matches the stored id it stays null.
            selectedItem = null;
            for (int j = 0; j < itemTables.Count; j++)
            {
                ItemTable itemTable = itemTables[j];
                int price = 0;
                bool equiped = false;
                // The count shown on each cell is the num of this ItemData.
                ItemData itemData = GameFacade.GetBagMgr().GetItemData(itemTable.id);
                //卖钱处理
                if (itemType == EItemType.材料 || itemType == EItemType.消耗)
                {
                    if (itemTable.price > 0)
                    {
                        price = itemTable.price;
                    }
                }
                else if (itemType == EItemType.装备)
                {
                    //是否已装备处理
                    Hero hero = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
                    if (FTHelper.IsBasicWeapon(itemTable.id))
                    {
                        equiped = hero.info.weaponId == itemTable.id;
                    }
                    else if (FTHelper.IsRefitWeapon(itemTable.id))
                    {
                        equiped = hero.info.refitId == itemTable.id;
                    }
                }
                interactiveItem = itemGridScroll.CreateInteractiveGood<UIInteractiveItem>(itemTable, itemData.num, price, equiped);
                interactiveItem.x = 0;
                interactiveItem.y = i;
                interactiveItem.itemType = itemType;
                i++;
                if (selectedInteractiveId == interactiveItem.id)
                {
                    selectedItem = interactiveItem;
                }
                RegisterAllEvent(interactiveItem);
            }
            // Positions all cells once, after the loop has created them.
            itemGridScroll.ReposInteractivsScroll();
        }

        //刷新物品信息
        private void Describe(UIInteractiveItem interactiveItem)
        {
            // Name and info start empty, so passing null clears the panel text while also hiding
            // the button and icon.
            string name = "";
            string info = "";
            if (interactiveItem != null)
            {
                ItemTable itemTable = TableService.GetItemTable(interactiveItem.id);
                name = LocalizationService.GetItemName(itemTable);
                info = LocalizationService.GetItemDescribe(itemTable);
                //装备
                if (interactiveItem.itemType == EItemType.装备)
                {
                    EquipTable equipTable = TableService.GetEquipTable(interactiveItem.id);
                    // Equipment gets its equip-table description after a blank line under the item
                    // description.
                    info += "\n\n" + LocalizationService.GetEquipDescribe(equipTable);
                }
                itemDescribe.SetItemTexture(interactiveItem.id, itemTable);
            }
            else
            {
                useBtn.Display(false);
                itemDescribe.HideIcon();
            }
            itemDescribe.SetInfo(name, info);
        }
        //使用或装备物品
        private void UseItem()
        {
            // flag records success; only then does RefreshUI reload lists and counts. Types other
            // than 消耗, 料理 and 装备 do nothing.
            if(selectedItem != null)
            {
                bool flag = false;
                switch (selectedItem.itemType)
                {
                    case EItemType.消耗:
                        // The bag manager's return value decides whether the screen refreshes.
                        flag = GameFacade.GetBagMgr().UseConsumItem(selectedItem.id);
                        break;
                    case EItemType.料理:
                        ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                        // Without a ShiLing a 料理 item is not used and flag stays false.
                        if(shiLing != null)
                        {
                            // One unit is offered as a snack and removed from the bag only if
                            // UseSnack accepts it.
                            ItemData itemData = new ItemData(selectedItem.id, 1, selectedItem.itemType);
                            List<ItemData> snacks = new List<ItemData> { itemData };
                            flag = shiLing.UseSnack(snacks);
                            if (flag)
                            {
                                GameFacade.GetBagMgr().DecreaseItemInBag(itemData);
                            }
                        }
                        break;
                    case EItemType.装备:
                        Hero hero = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
                        // Any id that is not a basic weapon is treated as a refit weapon.
                        if (FTHelper.IsBasicWeapon(selectedItem.id))
                        {
                            hero.ChangeBasicWeapon(selectedItem.id);
                        }
                        else
                        {
                            hero.ChangeRefitWeapon(selectedItem.id);
                        }
                        string str = LocalizationService.GetUIText(EUIString.已装备X,
                             LocalizationService.GetItemName(selectedItem.itemTable));
                        Game.Get().SendNotification("CV_TIPTEXT_SHOW", str);
                        // Equipping always counts as success, so the grid refreshes and the
                        // equiped marks move to the new weapon.
                        flag = true;
                        break;
                    default:
                        break;
                }
                if (flag)
                {
                    RefreshUI();
                }
            }
        }

        public override void PickOn(GameObject obj)
        {
            // Objects without UIInteractiveItem are ignored, leaving description and button as
            // they were.
            UIInteractiveItem interactive = obj.GetComponent<UIInteractiveItem>();
            if (interactive != null)
            {
                base.PickOn(obj);
                //刷新详情
                Describe(interactive);
                // Defaults: button hidden, not locked, no text; each item type below may change
                // them.
                bool showUseBtnFlag = false;
                //按钮点击区域屏蔽
                bool useBtnLock = false;
                EUIText uiText = EUIText.None;
                //石灵
                ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                switch (interactive.itemType)
                {
                    case EItemType.消耗:
                        selectedItem = interactive;
                        showUseBtnFlag = true;
                        uiText = EUIText.使用物品;
                        // Items 1 and 100 are locked when the slot they extend cannot grow; other
                        // 消耗 items are always usable.
                        if (selectedItem.id == 1)
                        {
                            //石灵不存在或腰包无法扩张时
                            if (shiLing == null || !shiLing.info.pocket.CheckSlotExtendable())
                            {
                                //禁用使用按钮
                                useBtnLock = true;
                            }
                        }
                        else if (selectedItem.id == 100)
                        {
                            //玩家或石灵的饰品栏位均不可扩张时禁用使用按钮
                            bool flag = false;
                            // Either the hero's or the ShiLing's ornament slots being extendable
                            // keeps the button usable; the ShiLing is checked only when it exists.
                            if (SingletonMonoBehaviour<PlayerService>.Instance.
                                Hero.info.ornament.CheckSlotExtendable())
                            {
                                flag = true;
                            }
                            else if (shiLing != null && shiLing.info.ornament.CheckSlotExtendable())
                            {
                                flag = true;
                            }
                            if (!flag)
                            {
                                useBtnLock = true;
                            }
                        }
                        break;
                    case EItemType.料理:
                        //需要石灵存在
                        if (shiLing != null)
                        {
                            // Without a ShiLing the button stays hidden and this branch leaves
                            // selectedItem as it was.
                            selectedItem = interactive;
                            showUseBtnFlag = true;
                            uiText = EUIText.使用物品;
                            //只能在副本中使用
                            if (MapMgr.currentMapType != EMapType.副本)
                            {
                                useBtnLock = true;
                            }
                        }
                        break;
                    case EItemType.装备:
                        selectedItem = interactive;
                        // Only IsSidWeapon items get a button; item 13 stays hidden unless the
                        // hero's weaponId is 11.
                        if (FTHelper.IsSidWeapon(selectedItem.id))
                        {
                            //未解锁
                            if (selectedItem.id == 13 &&
                                SingletonMonoBehaviour<PlayerService>.Instance.Hero.info.weaponId != 11)
                            {
                                showUseBtnFlag = false;
                            }
                            else
                            {
                                showUseBtnFlag = true;
                                uiText = EUIText.装配;
                                // The weapon already in use shows 已装备 and is locked, so the button
                                // cannot equip it again.
                                if (selectedItem.equiped)
                                {
                                    uiText = EUIText.已装备;
                                    useBtnLock = true;
                                }
                            }
                        }
                        break;
                    default:
                        // 材料, 珍贵 and any other type clear the selection, so UseItem does nothing
                        // for them.
                        selectedItem = null;
                        break;
                }
                if (selectedItem != null)
                {
                    // Only a usable pick updates the stored id; picking an unusable item keeps the
                    // older id.
                    selectedInteractiveId = selectedItem.id;
                }
                useBtn.Display(showUseBtnFlag);
                if (showUseBtnFlag)
                {
                    useBtn.SetText(uiText);
                    // Lock state is applied only to a shown button.
                    useBtn.Active(!useBtnLock);
                }
                itemGridScroll.Scroll(interactive);
            }
        }
    }

}
