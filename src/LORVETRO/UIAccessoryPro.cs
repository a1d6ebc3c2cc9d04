/*
 * Runs the accessory engraving window. It lists the choosable accessories in the bag, shows three
 * engraving slots for the picked one, and rerolls a slot's entry in exchange for materials.
 * Picking a list row sets accessoryInteractive and refreshes the slots and the resonance text.
 * Picking a slot sets selectedStrengthen and builds costList, which DoRestruct deducts before
 * writing a random new entry through bagData. With a controller, allowEditting switches focus
 * between the list and the slots: confirm enters the slots, and cancel returns to the list before
 * it closes the window. Slot refreshes need accessoryInteractive set, and cost updates need
 * selectedStrengthen set.
 */
using System.Collections.Generic;
using System.Text;
using PureMVC.Interfaces;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class UIAccessoryPro : UIFrame
    {
        //饰品大师相关UI
        public UILabel accessoryDescription;

        public UILabel accessoryName;

        public UILabel costLabel;

        public UILabel suitDescribe;

        public UILabel suitTitle;

        public UILabelButton startMaking;

        //所有纹路列表
        public UIGrid strengthenGrid;

        //纹路条预制体
        public GameObject strengthenPrefab;

        //纹路槽和纹路条父级
        public GameObject edittingParent;

        //饰品物品列表
        private UIGridScroll itemGridScroll;

        //饰品描述
        private UIGridScroll describeGridScroll;
        /// <summary>
        /// Bag data that holds the engraved entry of each accessory and slot; DoRestruct writes to
        /// it.
        /// </summary>
        private BagData bagData;
        /// <summary>
        /// Item config rows keyed by item id. Lookups index it directly, so an id missing from the
        /// table throws KeyNotFoundException.
        /// </summary>
        private Dictionary<uint, IConfig> itemTableDic;

        //饰品列表
        private List<UIInteractive> accessoryProUIList = new List<UIInteractive>();

        //背包中所有饰品
        private Dictionary<uint, ItemData> accessoryDic = new Dictionary<uint, ItemData>();

        //饰品
        private UIInteractiveItem accessoryInteractive;

        //选中的饰品条纹
        private UIInteractiveStrengthenOrnament selectedStrengthen;

        //所有饰品纹路(层级--条目)
        private Dictionary<uint, List<OrnamentEntryTable>> entryDic = new Dictionary<uint, List<OrnamentEntryTable>>();
        /// <summary>
        /// Items and amounts of the selected slot's cost. InitRestructrationCostList rebuilds it
        /// and DoRestruct deducts each entry.
        /// </summary>
        private List<ItemData> costList = new List<ItemData>();
        /// <summary>
        /// Controller focus mode: false while navigating the accessory list, true while navigating
        /// the slot rows. Update and Close flip it.
        /// </summary>
        private bool allowEditting;

        public override void Init(params object[] data)
        {
            //UI外观
            frameName = EUIText.饰品刻纹;
            frameIcon = "标题刻纹";

            //创建物品列表
            itemGridScroll = CreateGridScroll(leftGridTransArr[0]);

            // Wraps the description label in its own scroll grid so the right stick in Update can
            // scroll long text. The label is moved into the grid and pinned to its origin.
            describeGridScroll = CreateGridScroll(accessoryDescription.transform.parent);
            describeGridScroll.SetView(400, 260, Vector2.zero, new Vector2(0, 10), 5f, 10, FTConfig.uiPickOnColor);
            describeGridScroll.transform.localPosition = new Vector3(195, -160);
            accessoryDescription.transform.SetParent(describeGridScroll.grid.transform);
            accessoryDescription.transform.localPosition = Vector3.zero;

            //所有饰品纹路
            FTConfig.SetGoScale(rightTransArr[0]);

            //准备Mediator
            CurMediator = new UIAccessoryProMediator($"UIAccessoryProMediator", this);

            base.Init(data);

            // The editing area stays hidden until a slot row is picked in PickOn.
            EnableStrengthen(false);

            startMaking.RegisterMouseEvent(this, DoRestruct);
            // Hidden until a slot is picked whose cost can be paid.
            startMaking.Active(false);

            bagData = sceneProxy.BagData;
            itemTableDic = ConfigDataManager.GetDataDictionary<ItemTable>();
            InitBagItem();

            // Groups every entry config row by level so DoRestruct can draw candidates for each
            // level. DoRestruct reads levels 1 to 4.
            var allEntries = ConfigDataManager.GetDataDictionary<OrnamentEntryTable>();
            foreach (OrnamentEntryTable entry in allEntries.Values)
            {
                if (!entryDic.ContainsKey(entry.level)) entryDic.Add(entry.level, new List<OrnamentEntryTable>());
                entryDic[entry.level].Add(entry);
            }

            UIInteractiveStrengthenOrnament lastStrenthen = null;
            // Builds the three slot rows, levels 1 to 3, in column x = 1 beside the item list in
            // column 0. Each row links up and down to its neighbour for controller navigation, and
            // only the first gets default focus. The rows go into accessoryProUIList in level
            // order, which RefreshAccessoryPro relies on when it treats index 2 as the resonance
            // slot.
            for (var i = 0; i < 3; i++)
            {
                var level = i + 1;
                var go = Instantiate(strengthenPrefab);
                // The object name is the level number as text.
                go.name = level.ToString();
                go.SetActive(true);
                go.transform.SetParent(strengthenGrid.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                FTConfig.AddFocusMono(go, FTConfig.uiDesktopNormalColor, FTConfig.uiIconNormalColor,
                    FTConfig.uiLabelFocusColor, FTConfig.uiLabelFocusColor);
                var uiInteractive = go.transform.GetOrAddComponent<UIInteractiveStrengthenOrnament>();
                uiInteractive.x = 1;
                uiInteractive.level = level;
                if (lastStrenthen == null)
                {
                    uiInteractive.defaultFocus = true;
                }
                else
                {
                    lastStrenthen.down = uiInteractive;
                    uiInteractive.up = lastStrenthen;
                }

                lastStrenthen = uiInteractive;
                RegisterAllEvent(uiInteractive);
                accessoryProUIList.Add(uiInteractive);
            }

            strengthenGrid.Reposition();

            // Must run after InitBagItem, because it walks accessoryDic.
            CreateAccessoriesList();

            //如果当前没有饰品可供操作, 则隐藏右边偏移框
            if (accessoryDic.Count == 0)
            {
                rightTransArr[0].gameObject.SetActive(false);
            }
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            // The handheld list is 600 wide.
            var gridCol = 600;
            ((UIFrameHandheld) frameMono).SetPanel(gridCol);
            itemGridScroll.InitItemDefault(gridCol, true);
        }

        //初始化界面位置
        protected override void InitDesktop()
        {
            base.InitDesktop();

            // Desktop list rows are 360 wide; the list frame adds 40, giving a 400 by 600 frame.
            var gridCol = 360;
            itemGridScroll.InitItemDefault(gridCol, true);
            var k = (UIFrameDesktop) frameMono;
            var listFrame = k.CreateListFrame
            (
                leftGridTransArr[0],
                gridCol + 40,
                600, this,
                itemGridScroll.scrollView,
                itemGridScroll.scrollBar
            );
            k.SetListTitle(listFrame, frameName, frameIcon);
            // On Steam Deck the list moves left and the right panel moves right, both by the
            // scaled offset of 600.
            if (FTConfig.isSteamDeck)
            {
                var moveX = FTConfig.GetScaleOffsetX(600);
                var offsetX = FTConfig.GetScaleOffsetX(600);
                leftGridTransArr[0].localPosition += new Vector3(-moveX, 0, 0);
                rightTransArr[0].localPosition += new Vector3(offsetX, 0, 0);
            }
        }

        public void Update()
        {
            // Handles keyboard and controller input only; mobile mode skips all of it.
            if (FTConfig.MobileMode)
                return;
            InputKey();
            // The first confirm moves controller focus from the list into the slot rows and
            // restores the last selected slot if there is one. A second confirm presses the
            // engrave button.
            if (InputService.CheckUIOK())
            {
                if (allowEditting == false)
                {
                    nowUIInteractive = null;
                    if (selectedStrengthen == null)
                    {
                        InteractiveUIInit(accessoryProUIList);
                    }
                    else
                    {
                        InteractiveUIInit(accessoryProUIList, false);
                        SetNowUIInteractive(selectedStrengthen);
                    }

                    allowEditting = true;
                }
                else
                {
                    startMaking.Click();
                }
            }

            // Cancel goes through the Close override, so in slot mode it only steps back to the
            // list.
            if (InputService.CheckUICancel())
            {
                Close();
            }

            // The right stick's vertical axis scrolls the description panel, scaled by
            // FTConfig.RightStickScroll.
            var rightV = HandleInput.GetRightStickV();
            if (rightV != 0)
            {
                describeGridScroll.Scroll(FTConfig.RightStickScroll * rightV);
            }
        }

        public override void Close(GameObject go = null)
        {
            // With a controller in slot mode, closing steps back instead: focus returns to the
            // item list, on the last picked accessory if any, and the window stays open. In every
            // other case the window closes.
            if (allowEditting == true && FTConfig.handlerActive)
            {
                if (accessoryInteractive == null)
                {
                    InteractiveUIInit(itemGridScroll.interactiveList);
                }
                else
                {
                    InteractiveUIInit(itemGridScroll.interactiveList, false);
                    SetNowUIInteractive(accessoryInteractive);
                }

                allowEditting = false;
            }
            else
            {
                base.Close(go);
            }
        }

        private void EnableStrengthen(bool flag)
        {
            edittingParent.SetActive(flag);
        }

        ///背包中饰品数据
        private void InitBagItem()
        {
            // Rebuilds accessoryDic from the bag manager's full item list, keeping accessory-type
            // items and attaching their ItemTable. The dictionary is keyed by item id, so a second
            // bag entry with the same id would make Add throw.
            accessoryDic.Clear();
            var allItem = GameFacade.GetBagMgr().GetALLItemList();
            for (var i = 0; i < allItem.Count; i++)
            {
                if (allItem[i].itemType == EItemType.饰品)
                {
                    allItem[i].itemTable = (ItemTable) itemTableDic[allItem[i].itemId];
                    accessoryDic.Add(allItem[i].itemId, allItem[i]);
                }
            }
        }

        ///创建饰品条
        private void CreateAccessoriesList()
        {
            // index counts only rows that are actually created, so y stays contiguous when
            // unchoosable accessories are skipped.
            var index = 0;
            foreach (var item in accessoryDic)
            {
                var tb = item.Value.itemTable;
                if (tb.choosable == 0)
                    continue;
                var itemId = item.Key;
                var name = item.Value.GetItemName();
                OrnamentEntryTable entryTable = null;
                // Slot 3 is the resonance slot. When it holds a level-4 entry, the row label gets
                // that entry's name appended in parentheses, for example "Ring(EntryName)".
                var selectEntryId = bagData.GetOrnamentEntryId(itemId, 3);
                if (selectEntryId > 0)
                {
                    entryTable = TableService.GetOrnamentEntryTable(selectEntryId);
                }

                if (entryTable != null && entryTable.level == 4)
                {
                    var entryName = LocalizationService.GetOrnamentEntryName(entryTable);
                    name = $"{name}({entryName})";
                }

                UIInteractiveItem go = itemGridScroll.CreateInteractiveItem<UIInteractiveItem>(tb.name, name);
                go.id = itemId;
                go.x = 0;
                go.y = index;
                go.itemTable = tb;
                RegisterAllEvent(go);
                index++;
            }

            // Hands the new rows to controller navigation, then lays out the scroll list.
            InteractiveUIInit(itemGridScroll.interactiveList);
            itemGridScroll.ReposInteractivsScroll();
        }

        ///--刷新饰品描述
        public void InitAccessoryDescription(ItemTable itemTable)
        {
            var itemName = "";
            var itemDescribe = "";
            // A null table blanks both the name and the description.
            if (itemTable != null)
            {
                itemName = LocalizationService.GetItemName(itemTable);
                itemDescribe = LocalizationService.GetItemDescribe(itemTable);
            }

            accessoryName.text = FTHelper.BoldText(itemName);
            accessoryDescription.text = itemDescribe;
            describeGridScroll.Reposition();
        }

        /// <summary>
        /// Redraws the three slot rows for accessoryInteractive, which must be set.
        /// selectedLevelRecover chooses which row becomes selectedStrengthen again. The default of
        /// -1 matches no level, so the selection is cleared.
        /// </summary>
        private void RefreshAccessoryPro(int selectedLevelRecover = -1)
        {
            selectedStrengthen = null;
            // Stays true only while slots 1 and 2 both hold entries. A missing entry at i 0 or 1
            // sets it false before i reaches 2, so the resonance slot is available only when both
            // attribute slots are engraved. Example: slot 1 engraved and slot 2 empty gives
            // ischangable false, and the third row is disabled.
            var ischangable = true;
            for (var i = 0; i < accessoryProUIList.Count; i++)
            {
                var uiInteractive = (UIInteractiveStrengthenOrnament) accessoryProUIList[i];
                if (uiInteractive.level == selectedLevelRecover)
                {
                    selectedStrengthen = uiInteractive;
                }

                string name;
                EUIText textType;
                if (i == 2)
                {
                    //共鸣纹
                    textType = EUIText.共鸣纹;
                    uiInteractive.available = ischangable;
                }
                else
                {
                    textType = EUIText.属性纹;
                }

                var entryId = bagData.GetOrnamentEntryId(accessoryInteractive.id, uiInteractive.level);
                if (entryId > 0)
                {
                    var t = TableService.GetOrnamentEntryTable(entryId);
                    uiInteractive.entryTable = t;
                    name = LocalizationService.GetOrnamentEntryName(t);
                }
                else
                {
                    // An empty slot reads as its type label followed by the "none" text.
                    name = $"{LocalizationService.GetUIText(textType)}: {LocalizationService.GetUIText(EUIText.无)}";
                    if (i != 2)
                    {
                        ischangable = false;
                    }
                }

                FTHelper.FindChildNodeComponent<UILabel>(uiInteractive.gameObject, "name").text = name;
            }

            // Dims the resonance row's label and sprite when that slot cannot be changed.
            DisableWindowLabel(accessoryProUIList[2].gameObject, !ischangable);
            DisableSprite(accessoryProUIList[2].gameObject, !ischangable);
        }

        ///--刷新共鸣纹路描述
        public void InitRestructrationList()
        {
            // Indexes accessoryDic directly, so the accessory must still be in the bag after
            // InitBagItem.
            var accessoryData = accessoryDic[accessoryInteractive.id];
            var accessoryId = accessoryInteractive.id;
            var suitDescribeText = "";
            OrnamentEntryTable entryTable = null;
            var entryId = bagData.GetOrnamentEntryId(accessoryId, 3);
            var ornamentEntryName = "";
            if (entryId > 0)
            {
                entryTable = TableService.GetOrnamentEntryTable(entryId);
            }

            // Only a level-4 entry in slot 3 counts as resonance. Anything else keeps the default
            // title and the "no resonance" text.
            if (entryTable != null && entryTable.level == 4)
            {
                // haveNum is how many pieces of this entry the bag data counts. Description line j
                // keeps the normal color only while j + 1 <= haveNum. Example: a three-line
                // description with haveNum 2 shows the first two lines normal and the third in the
                // disabled color. A one-line description is never greyed.
                var haveNum = bagData.GetOrnamentEntryNum(entryTable.id);
                ornamentEntryName = LocalizationService.GetOrnamentEntryName(entryTable);
                // Also relabels the picked accessory's list row with the entry name in brackets.
                FTHelper.FindChildNodeComponent<UILabel>(accessoryInteractive.gameObject, "content").text =
                    accessoryData.GetItemName() + "【" + ornamentEntryName + "】";
                var lines = LocalizationService.GetOrnamentEntryDescribe(entryTable).Split('\n');
                for (var j = 0; j < lines.Length; j++)
                {
                    suitDescribeText += lines[j];
                    var color = FTConfig.uiDesktopNormalColor;
                    if (j != lines.Length - 1)
                    {
                        suitDescribeText += "\r\n";
                    }

                    if (j + 1 > haveNum && lines.Length > 1)
                    {
                        color = FTConfig.uiDesktopDisableColor;
                    }

                    suitDescribeText = FTHelper.ColorText(suitDescribeText, color);
                }
            }

            var describeLabelText = "";
            if (string.IsNullOrEmpty(ornamentEntryName))
            {
                describeLabelText += LocalizationService.GetUIText(EUIText.纹路共鸣);
            }
            else
            {
                describeLabelText += "[b]" + ornamentEntryName;
            }

            suitTitle.text = describeLabelText;
            // Grey fallback text for when no resonance entry exists.
            if (string.IsNullOrEmpty(suitDescribeText))
            {
                suitDescribeText = "[666666]" + LocalizationService.GetUIText(EUIText.尚无共鸣纹路);
            }

            suitDescribe.text = suitDescribeText;
        }


        /// <summary>
        /// Builds the cost text and costList for selectedStrengthen on accessoryInteractive; both
        /// must be set. It also decides whether the engrave button shows. Each slot level reads its
        /// own material column.
        /// </summary>
        public void InitRestructrationCostList()
        {
            costList.Clear();
            var t = TableService.GetOrnamentTable(accessoryInteractive.id);
            string cost = null;
            switch (selectedStrengthen.level)
            {
                case 1:
                    cost = t.material1;
                    break;
                case 2:
                    cost = t.material2;
                    break;
                case 3:
                    cost = t.material3;
                    break;
            }

            // With no cost string there is nothing to list, and the method returns before touching
            // costLabel or the button.
            if (string.IsNullOrEmpty(cost))
                return;
            var sb = new StringBuilder();
            var haveEnough = true;
            var bagMgr = GameFacade.GetBagMgr();
            // The cost string holds "id,count" pairs separated by '|'. Id 999 is gold coins, read
            // from PlayerData; any other id is counted from the bag, and an absent item counts as
            // 0. Example: "999,500|1203,2" with 300 gold produces a disabled-color line "gold 300
            // / 500" and keeps the button hidden.
            foreach (var s in cost.Split('|'))
            {
                string[] costInfo = s.Split(',');
                var itemId = uint.Parse(costInfo[0]);
                var costNum = int.Parse(costInfo[1]);
                string itemName;
                int haveNum;
                var itemType = EItemType.饰品;
                if (itemId == 999)
                {
                    haveNum = sceneProxy.PlayerData.goldCoin;
                    itemName = LocalizationService.GetUIText(EUIText.金币);
                    itemType = EItemType.金币;
                }
                else
                {
                    itemName = LocalizationService.GetItemName((ItemTable) itemTableDic[itemId]);
                    var itemData = bagMgr.GetItemData(itemId);
                    haveNum = itemData == null ? 0 : itemData.num;
                }

                var enough = haveNum < costNum ? 0 : 1;
                if (enough == 0)
                {
                    haveEnough = false;
                }

                // A line gets the normal color only when it is affordable and the slot is
                // available.
                var color = enough != 0 && selectedStrengthen.available
                    ? FTConfig.uiDesktopNormalColor
                    : FTConfig.uiDesktopDisableColor;
                var newLine = FTHelper.ColorText($"{itemName} {haveNum} / {costNum}\r\n", color);
                sb.Append(newLine);
                // The stored ItemData carries the cost amount, not the owned amount, because
                // DoRestruct deducts these entries.
                var itemData1 = new ItemData(itemId, itemName, costNum, itemType);
                costList.Add(itemData1);
            }

            costLabel.text = sb.ToString();
            // The button shows only when every line is affordable and the slot is available.
            startMaking.Active(haveEnough && selectedStrengthen.available);
        }

        /// <summary>
        /// Asks for confirmation first. On confirm, it rerolls the selected slot with a random
        /// entry, pays costList and refreshes the whole window; cancel does nothing.
        /// </summary>
        private void DoRestruct()
        {
            SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(
                LocalizationService.GetUIText(EUIText.操作提示), LocalizationService.GetUIText(EUIText.是否铸刻纹路),
                () =>
                {
                    var level = selectedStrengthen.level;
                    uint[] openIdLib = null;
                    // Candidate entry levels per slot: slot 1 draws from levels 1 and 2, slot 2
                    // from levels 2 and 3, and slot 3 only from level 4. This is why slot 3 is
                    // treated as resonance elsewhere. entryDic must hold each listed level.
                    switch (level)
                    {
                        case 1:
                            openIdLib = new uint[2]
                            {
                                1,
                                2
                            };
                            break;
                        case 2:
                            openIdLib = new uint[2]
                            {
                                2,
                                3
                            };
                            break;
                        case 3:
                            openIdLib = new uint[1]
                            {
                                4
                            };
                            break;
                    }

                    var idLib = new List<OrnamentEntryTable>();
                    foreach (var openId in openIdLib)
                    {
                        foreach (var o in entryDic[openId])
                        {
                            // The slot's current entry is left out, so a reroll never yields the
                            // same entry while other entries exist.
                            if (selectedStrengthen.entryTable == null || o.id != selectedStrengthen.entryTable.id) // 选中的物件刻纹
                                idLib.Add(o);
                        }
                    }

                    // Unity's integer Random.Range excludes the maximum, so index runs from 0 to
                    // idLib.Count - 1.
                    var index = Random.Range(0, idLib.Count);
                    var entryTable = idLib[index];
                    // Costs are paid only after confirmation and after the new entry is chosen.
                    for (var i = 0; i < costList.Count; i++)
                    {
                        GameFacade.GetBagMgr().DecreaseItemInBag(costList[i]);
                    }

                    // The order matters. The bag and attributes update first, then accessoryDic is
                    // rebuilt for InitRestructrationList. RefreshAccessoryPro restores
                    // selectedStrengthen from level before InitRestructrationCostList reads it.
                    bagData.UpdateOrnamentEntry(accessoryInteractive.id, level, entryTable.id);
                    sceneProxy.UpdateOrnamentAttribute();
                    InitBagItem();
                    RefreshAccessoryPro(level);
                    InitRestructrationList();
                    InitRestructrationCostList();
                    // Updates the entry-set achievement whenever the bag data reports a complete
                    // set.
                    if (bagData.HasEntrySet())
                    {
                        SaveService.UpdateAchievement(EAchievement.凑齐一种饰品纹路套装);
                    }
                },
                () =>
                {
                }
            );
        }

        #region 鼠标操作

        /// <summary>
        /// Objects without a UIInteractive are ignored. Picking a list row selects the accessory,
        /// refreshes its slots with no slot selected, hides the editing area and prompts for a
        /// slot. Picking a slot row selects that slot, shows the editing area and lets the cost
        /// list decide the button.
        /// </summary>
        public override void PickOn(GameObject obj)
        {
            var uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive == null)
                return;
            base.PickOn(obj);
            var isItem = false;
            if (uiInteractive is UIInteractiveItem)
            {
                accessoryInteractive = (UIInteractiveItem) uiInteractive;
                InitAccessoryDescription(accessoryInteractive.itemTable);
                RefreshAccessoryPro();
                InitRestructrationList();
                EnableStrengthen(false);
                itemGridScroll.Scroll(accessoryInteractive, false);
                isItem = true;
            }
            else if (uiInteractive is UIInteractiveStrengthenOrnament)
            {
                selectedStrengthen = (UIInteractiveStrengthenOrnament) uiInteractive;
                // Shown first; InitRestructrationCostList may hide it again when costs are short
                // or the slot is unavailable.
                startMaking.Active(true);
                InitRestructrationCostList();
                EnableStrengthen(true);
            }

            if (isItem)
            {
                startMaking.Active(false);
                costLabel.text = "[525252]" + LocalizationService.GetUIText(EUIText.请选择纹路槽);
            }
        }

        /// <summary>
        /// Hovering the picked accessory row does nothing, so its highlight stays. Slot rows and
        /// non-interactive objects use the base hover, and other list rows only change focus.
        /// </summary>
        public override void UIHoverOver(GameObject obj)
        {
            var uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null && uiInteractive.GetType() == typeof(UIInteractiveItem) &&
                accessoryInteractive == uiInteractive)
                return;
            if (uiInteractive == null || uiInteractive.GetType() == typeof(UIInteractiveStrengthenOrnament))
            {
                base.UIHoverOver(obj);
            }
            else
            {
                this.UIFocus(obj);
            }
        }

        /// <summary>
        /// Mirrors UIHoverOver for when the pointer leaves.
        /// </summary>
        public override void UIHoverOut(GameObject obj)
        {
            var uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null && uiInteractive.GetType() == typeof(UIInteractiveItem) &&
                accessoryInteractive == uiInteractive)
                return;
            if (uiInteractive == null || uiInteractive.GetType() == typeof(UIInteractiveStrengthenOrnament))
            {
                base.UIHoverOut(obj);
            }
            else
            {
                this.UIFocus(obj, false);
            }
        }

        /// <summary>
        /// Moves controller focus, ignoring hidden or disabled targets and the current target.
        /// Moving to another accessory row ends the old accessory's highlight. Leaving a slot row
        /// always ends that slot's highlight, but an accessory's highlight stays when focus moves
        /// into the slots.
        /// </summary>
        public override void HandleUIInteractive(UIInteractive uiInteractive)
        {
            if (uiInteractive == null || uiInteractive.gameObject.activeSelf == false ||
                uiInteractive.enabled == false)
                return;
            if (nowUIInteractive != null)
            {
                if (uiInteractive == nowUIInteractive)
                    return;
                if (uiInteractive is UIInteractiveItem && accessoryInteractive != null &&
                    accessoryInteractive != uiInteractive)
                {
                    accessoryInteractive.EndPitchOn();
                }

                if (nowUIInteractive is UIInteractiveStrengthenOrnament)
                {
                    nowUIInteractive.EndPitchOn();
                }
            }

            SetNowUIInteractive(uiInteractive);
        }

        #endregion
    }
}
