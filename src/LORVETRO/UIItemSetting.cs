/*
 * Drives a role panel's item-setting page. Init reads the bag once, fills in missing item tables,
 * and sorts choosable items into lists by kind: carriable consumables, basic equipment, other
 * equipment, food and ornaments. Open and Refresh rebuild the scroll grid from the list that
 * matches the parent UI's current kind, mark items that are already equipped, and return focus to
 * the remembered selection. PickOn records the selection, sets the action button's label and
 * visibility, and fills the description pane. HandleEquip equips or unequips for the current slot
 * kind and then calls Refresh, so the marks follow the new state; Init must run first because
 * every other member uses parentUI, itemGridScroll or itemDescribe.
 */
using Stars;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Serializable so the scene references set on it (panel, prefab, grid, describe parent,
    /// button) are stored with the owning component; the runtime fields are filled in Init.
    /// </summary>
    [Serializable]
    public class UIItemSetting {
        // 主界面
        public GameObject panel;

        [Header("装备")]
        public GameObject equipPrefab;
        public UIGrid equipGrid;

        [Header("描述")]
        public Transform describeParent;

        [Header("物品选择")]
        public UILabelButton settingBtn;


        /// <summary>
        /// Mirrors the last flag passed to ShowDescribe and is written nowhere else in this class.
        /// </summary>
        public bool IsDescribeOpen;
        /// <summary>
        /// Owning role UI, set in Init; the current player, slot kind, focus and radar are all read
        /// through it.
        /// </summary>
        private UIRole parentUI;

        /// <summary>
        /// Created under panel in Init; Refresh clears and refills it on every rebuild.
        /// </summary>
        public UIGridScroll itemGridScroll { get; set; }
        public UIDescribe itemDescribe { get; set; }
        

        #region 初始化
        public void Init(UIRole parentUI)
        {
            this.parentUI = parentUI;

            itemGridScroll = parentUI.CreateGridScroll(this.panel.transform);


            // Width is 550 in handheld mode and 600 otherwise; height is 500 in handheld mode, 450
            // when only isSteamDeck is set, and 600 otherwise. When both flags are set the
            // handheld branch is tested first, so the result is 550 by 500.
            int vec2X = FTConfig.HandheldMode ? 550 : 600;
            int vec2Y = 600;
            if (FTConfig.HandheldMode)
            {
                vec2Y = 500;
            }
            else if(FTConfig.isSteamDeck)
            {
                vec2Y = 450;
            }
            itemDescribe = parentUI.CreateDescribe(describeParent, 1903,
                vec2X, vec2Y, 150, true, false, EDescribeBgStyle.角, null, true, 60);
            // Attaches the action button to the description pane, then gives the pane its
            // background alpha.
            itemDescribe.SetButton(settingBtn.transform);
            itemDescribe.AddBgAlpha();

            // Starts hidden; through ShowDescribe this also shows the big radar.
            ShowDescribe(false);
            parentUI.InitAdapterTip(panel, parentUI._UIName.ToString() ?? "");

            #region 获取贝壳物品的数据...
            // The bag is read only here, and the lists below are appended to without being
            // cleared, so later bag changes appear only after another Init, and a second Init
            // would add duplicate entries.
            itemDatas = GameFacade.GetBagMgr().GetALLItemList();
            foreach (var item in itemDatas)
            {
                // Loads the table lazily because the choosable check and the grid cells both read
                // item.itemTable.
                if(item.itemTable == null)
                {
                    var itemTable = TableService.GetItemTable(item.itemId);
                    item.itemTable = itemTable;
                }
                // Items whose table sets choosable to 0 never enter any list.
                if (item.itemTable.choosable == 0) continue;
                // Item types without a case here are dropped.
                switch (item.itemType)
                {
                    case EItemType.消耗:
                        ConsumeTable tempData = TableService.GetConsumeTable(item.itemId);
                        // A consumable is kept only when its consume table exists and carriable
                        // equals 1.
                        if (tempData != null && tempData.carriable == 1)
                        {
                            consumeData.Add(item);
                        }
                        break;
                    case EItemType.装备:
                        // Equipment is split by IsBasicWeapon; GetItemData serves the basic list
                        // to the 基础武器 slot and the other list to every other equip kind.
                        if (FTHelper.IsBasicWeapon(item.itemId)) equipBasicData.Add(item);
                        else equipRefitData.Add(item);
                        break;
                    case EItemType.料理:
                        foodData.Add(item);
                        break;
                    case EItemType.饰品:
                        ornamentData.Add(item);
                        break;
                }
            }
            #endregion


            // A mouse event on the setting button runs HandleEquip against whatever interactive is
            // focused.
            settingBtn.RegisterMouseEvent(parentUI, HandleEquip);
            panel.SetActive(false);
        }
        #endregion

        #region 界面控制
        /// <summary>
        /// selectedItemId is not reset here, so reopening after PickOn can bring back the earlier
        /// focus.
        /// </summary>
        public void Open()
        {
            ShowDescribe(false);
            parentUI.DisplayTopInfo(false);

            panel.SetActive(true);
            Refresh();
        }
        /// <summary>
        /// Clearing the selection means the next Open starts with the default focus on the first
        /// entry.
        /// </summary>
        public void Close()
        {
            selectedItemId = 0;
            panel.SetActive(false);
            ShowDescribe(false);
            parentUI.DisplayTopInfo(true);
        }
        #endregion

        #region 数据填充与刷新
        /// <summary>
        /// Holds the full bag list; the code here reads it only while sorting in Init.
        /// </summary>
        List<ItemData> itemDatas = new List<ItemData>();
        //装备数据
        List<ItemData> equipBasicData = new List<ItemData>();
        List<ItemData> equipRefitData = new List<ItemData>();
        List<ItemData> consumeData = new List<ItemData>();
        List<ItemData> foodData = new List<ItemData>();
        List<ItemData> ornamentData = new List<ItemData>();


        public void Refresh()
        {
            // Passing null leaves newId at 0, so the pane is hidden and its text is emptied before
            // the grid is rebuilt.
            Describe(null);
            // The button stays inactive until PickOn activates it for a focused item.
            settingBtn.Active(false);
            itemGridScroll.Clear();
            List<UIInteractive> interactiveList = new List<UIInteractive>();

            var uiInterActiveKind = parentUI.nowKindInteractive;
            UIInteractiveItem focusUiInteractive = null;

            // The result is null for item types that have no list; both null and empty lead to a
            // grid that is only repositioned.
            List<ItemData> curDatas = GetItemData(uiInterActiveKind.itemType, uiInterActiveKind.equipType);
            if (curDatas == null || curDatas.Count == 0)
            {
                itemGridScroll.ReposInteractivsScroll();
            }
            else
            {
                var itemType = parentUI.nowKindInteractive.itemType;
                UIInteractiveItem lastInteractive = null;

                PocketInfo pInfo = parentUI.nowRoleInfo.pocket;

                for (int i = 0, count = curDatas.Count; i < count; i++)
                {
                    ItemData goods = curDatas[i];
                    // An item counts as chosen when it matches the slot's equipItemId. In a pocket
                    // slot, an item held in any pocket slot also counts, and in an ornament slot,
                    // any equipped ornament counts. PickOn then decides whether the button applies
                    // to this slot.
                    bool choosed = goods.itemId == uiInterActiveKind.equipItemId;
                    if(uiInterActiveKind.equipType == EEquipKind.口袋)
                    {
                        if(pInfo.CheckContain(goods.itemId))
                        {
                            choosed = true;
                        }
                    }
                    else if(uiInterActiveKind.equipType == EEquipKind.饰品 && parentUI.sceneProxy.CheckOrnamentEquiped(goods.itemId))
                    {
                        choosed = true;
                    }
                    int num = goods.num;
                    // Equipment cells get -1 instead of the stack count.
                    if (itemType == EItemType.装备)
                    {
                        num = -1;
                    }
                    var interActive = itemGridScroll.CreateInteractiveGood<UIInteractiveItem>(goods.itemTable, num, 0, choosed);

                    interActive.id = goods.itemId;
                    interActive.itemType = uiInterActiveKind.itemType;
                    interActive.itemTable = goods.itemTable;
                    interActive.choosed = choosed;
                    // The first entry is the default focus when nothing else is chosen.
                    interActive.defaultFocus = i == 0;

                    // Links the cells vertically so that up and down navigation walks the list in
                    // order; the first cell has no up and the last has no down.
                    if (lastInteractive != null)
                    {
                        lastInteractive.down = interActive;
                        interActive.up = lastInteractive;
                    }
                    lastInteractive = interActive;

                    // Finds the cell that matches the remembered selection so focus can return to
                    // it after a rebuild, for example after HandleEquip.
                    if (selectedItemId == goods.itemId)
                    {
                        focusUiInteractive = interActive;
                    }

                    parentUI.RegisterAllEvent(interActive);
                    itemGridScroll.AddInteractive(interActive);
                }
                itemGridScroll.ReposInteractivsScroll();
                interactiveList.AddRange(itemGridScroll.interactiveList);
            }

            // The old focus is dropped first. When a remembered cell exists, focus is set to it
            // explicitly instead of the default.
            parentUI.nowUIInteractive = null;
            if (focusUiInteractive == null)
            {
                parentUI.InteractiveUIInit(interactiveList);
            }
            else
            {
                parentUI.InteractiveUIInit(interactiveList, false);
                parentUI.SetNowUIInteractive(focusUiInteractive, false);
            }
        }

        /// <summary>
        /// 获取对应物品类型与装备种类的数据
        /// </summary>
        /// <param name="itemType"></param>
        /// <param name="equipType"></param>
        /// <returns></returns>
        private List<ItemData> GetItemData(EItemType itemType, EEquipKind equipType)
        {
            switch (itemType)
            {
                case EItemType.消耗:
                    return consumeData;
                case EItemType.装备:
                    if (equipType == EEquipKind.基础武器) return equipBasicData;
                    else return equipRefitData;
                case EItemType.料理:
                    // Food is filtered on every call into a new list: only snacks (snack == 1)
                    // whose characterId is 0 or the current player's id are kept, and items
                    // without a food table are skipped. For example, a snack with characterId 5 is
                    // listed only while nowPlayerId is 5.
                    List<ItemData> ret = new List<ItemData>();
                    uint heroId = (uint)parentUI.nowPlayerId;
                    //根据角色进行筛选
                    foreach (var item in foodData)
                    {
                        FoodTable foodTable = TableService.GetFoodTable(item.itemId);
                        if(foodTable != null)
                        {
                            //零食类
                            if(foodTable.snack == 1)
                            {
                                //通用类型
                                if(foodTable.characterId == 0 || foodTable.characterId == heroId)
                                {
                                    ret.Add(item);
                                }
                            }
                        }
                    }
                    return ret;
                case EItemType.饰品:
                    return ornamentData;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Item id of the focused cell, where 0 means none. PickOn sets it, EndPickOn and Close
        /// clear it, and Refresh reads it to restore focus.
        /// </summary>
        uint selectedItemId = 0;
        public void Describe(UIInteractiveItem interactiveItem) {
            String name = "";
            String text = "";
            uint newId = 0;
            // A null item or id 0 leaves name and text empty, which hides the pane.
            if (interactiveItem != null && interactiveItem.id > 0)
            {
                newId = interactiveItem.id;

                // The table is reloaded when it is missing or belongs to a different id, so the
                // name, text and texture always match the cell's id.
                if (interactiveItem.itemTable == null || newId != interactiveItem.itemTable.id)
                {
                    interactiveItem.itemTable = TableService.GetItemTable(newId);
                }

                name = LocalizationService.GetItemName(interactiveItem.itemTable);
                text = GetItemDescribe(interactiveItem.itemTable, interactiveItem.itemType);
                itemDescribe.SetItemTexture(newId, interactiveItem.itemTable);
            }
            ShowDescribe(newId != 0);
            // SetInfo runs in both cases, so a hidden pane is also emptied.
            itemDescribe.SetInfo(name, text);
            //否则隐藏右侧信息
        }
        /// <summary>
        /// The description pane and the big radar are shown in turn and never together.
        /// </summary>
        public void ShowDescribe(bool flag)
        {
            IsDescribeOpen = flag;
            describeParent.gameObject.SetActive(flag);
            parentUI.uiRadar.bigRadarTrans.gameObject.SetActive(!flag);
        }
        private string GetItemDescribe(ItemTable itemTable, EItemType itemType)
        {
            string str = LocalizationService.GetItemDescribe(itemTable);
            // For equipment, a blank line and the equip table's description are appended to the
            // item text.
            if (itemType == EItemType.装备)
            {
                //如果是装备
                str += GetEquipOperation(itemTable.id);
            }
            return str;
        }
        private string GetEquipOperation(uint id)
        {
            EquipTable equipTable = TableService.GetEquipTable(id);
            return "\n\n" + LocalizationService.GetEquipDescribe(equipTable);
        }
        #endregion

        public void HandleEquip() {
            // The exact type is compared, so a subclass of UIInteractiveItem or any other focused
            // interactive is ignored.
            if (parentUI.nowUIInteractive == null || parentUI.nowUIInteractive.GetType() != typeof(UIInteractiveItem))
            {
                //如果不是物品的交互组件，直接返回
                return;
            }
            UIInteractiveItem uiInteractive = (UIInteractiveItem)parentUI.nowUIInteractive;

            string outText = "";

            var nowUIInteractiveKind = parentUI.nowKindInteractive;
            PlayerInfo playerInfo = parentUI.nowRoleInfo;
            // In each branch, choosed means unequip. For weapons the id then stays 0 and is stored
            // as the new weapon.
            switch (nowUIInteractiveKind.equipType)
            {
                case EEquipKind.基础武器:
                    uint weaponId = 0;
                    if (uiInteractive.choosed)
                    {
                        outText = LocalizationService.GetUIText(EUIString.已卸载X, LocalizationService.GetItemName(uiInteractive.itemTable));
                    }
                    else
                    {
                        weaponId = uiInteractive.id;
                        outText = LocalizationService.GetUIText(EUIString.已装备X, LocalizationService.GetItemName(uiInteractive.itemTable));
                    }
                    //是不是英雄的
                    if (parentUI.nowPlayerId == PlayerService.Instance.GetCurrentHeroId())
                    {
                        PlayerService.Instance.Hero.ChangeBasicWeapon(weaponId);
                        parentUI.UpdateAttribute(parentUI.nowPlayerId);
                    }
                    else
                    {
                        playerInfo.weaponId = weaponId;
                    }
                    break;
                // Follows the same rule as the basic weapon, but for the refit slot.
                case EEquipKind.改装武器:
                    uint refitId = 0;
                    if (uiInteractive.choosed)
                    {
                        outText = LocalizationService.GetUIText(EUIString.已卸载X, LocalizationService.GetItemName(uiInteractive.itemTable));
                    }
                    else
                    {
                        refitId = uiInteractive.id;
                        outText = LocalizationService.GetUIText(EUIString.已装备X, LocalizationService.GetItemName(uiInteractive.itemTable));
                    }
                    if (parentUI.nowPlayerId == PlayerService.Instance.GetCurrentHeroId())
                    {
                        PlayerService.Instance.Hero.ChangeRefitWeapon(refitId);
                        parentUI.UpdateAttribute(parentUI.nowPlayerId);
                    }
                    else
                    {
                        playerInfo.refitId = refitId;
                    }
                    break;
                case EEquipKind.口袋:
                    // Pocket changes work by slot index; the item-refresh notice is sent only when
                    // the edited role is the current hero.
                    if (uiInteractive.choosed)
                    {
                        outText = LocalizationService.GetUIText(EUIString.已卸载X, LocalizationService.GetItemName(uiInteractive.itemTable));
                        playerInfo.pocket.RemovePocketByIndex(nowUIInteractiveKind.slotId);
                    }
                    else
                    {
                        outText = LocalizationService.GetUIText(EUIString.已装备X, LocalizationService.GetItemName(uiInteractive.itemTable));
                        playerInfo.pocket.SetPocket(nowUIInteractiveKind.slotId, uiInteractive.itemTable);
                        if(parentUI.nowPlayerId == PlayerService.Instance.GetCurrentHeroId()) Game.Get().SendNotification("CV_ITEM_REFRESH", null, null);
                    }
                    break;
                // After either change, ornaments and ornament attributes are refreshed and the
                // attributes are recomputed for the edited role.
                case EEquipKind.饰品:
                    if (uiInteractive.choosed)
                    {
                        outText = LocalizationService.GetUIText(EUIString.已卸载X, LocalizationService.GetItemName(uiInteractive.itemTable));
                        playerInfo.ornament.RemoveOrnament(nowUIInteractiveKind.slotId);
                    }
                    else
                    {
                        outText = LocalizationService.GetUIText(EUIString.已装备X, LocalizationService.GetItemName(uiInteractive.itemTable));
                        var ornamentTable = TableService.GetOrnamentTable(uiInteractive.id);
                        playerInfo.ornament.SetOrnament(nowUIInteractiveKind.slotId, ornamentTable);
                    }
                    GameFacade.GetOrnamentMgr().RefreshOrnament();
                    parentUI.sceneProxy.UpdateOrnamentAttribute();
                    parentUI.UpdateAttribute(parentUI.nowPlayerId);

                    break;
            }

            // Equip kinds without a case leave outText empty, so they show no tip, but the sound
            // and the rebuild below still run.
            if (!string.IsNullOrEmpty(outText)) Game.Get().SendNotification("CV_TIPTEXT_SHOW", outText, null);
            AudioSystem.Get().PlayClipByVolumePercent(313u, 1f, false, EAudioType.音效);
            // InitItemKindOption runs before Refresh, which reads parentUI.nowKindInteractive to
            // mark chosen items.
            parentUI.InitItemKindOption();
            Refresh();
        }

        /// <summary>
        /// Called when a cell gains focus. It remembers the cell, scrolls it into view, sets the
        /// button label (卸载 for a chosen item, 穿戴 otherwise) and then sets the button's visibility
        /// by slot kind.
        /// </summary>
        public void PickOn(UIInteractiveItem interactiveItem)
        {
            selectedItemId = interactiveItem.id;
            itemGridScroll.Scroll(interactiveItem, false);
            settingBtn.Active();
            EUIText textType = interactiveItem.choosed ? EUIText.卸载 : EUIText.穿戴;
            settingBtn.SetText(textType);
            bool visible = true;
            var nowUIInteractiveKind = parentUI.nowKindInteractive;
            switch (nowUIInteractiveKind.equipType)
            {
                case EEquipKind.基础武器:
                    //已经穿上就是隐藏按钮
                    if (interactiveItem.choosed)
                    {
                        //已经穿上就是隐藏按钮
                        visible = false;
                    }
                    else if (interactiveItem.id != 11 && PlayerService.Instance.Hero.info.refitId == 13)
                    {
                        visible = false;
                    }
                    break;
                case EEquipKind.改装武器:
                    // In the refit slot, item 13 cannot be acted on unless the hero's weaponId is
                    // 11.
                    if (interactiveItem.id == 13 && PlayerService.Instance.Hero.info.weaponId != 11)
                    {
                        visible = false;
                    }
                    break;
                case EEquipKind.口袋:
                    // An item marked as chosen because it sits in another pocket slot gets no
                    // button; only the item equipped in this slot can be removed here.
                    if (interactiveItem.choosed)
                    {
                        //已经穿上就是隐藏按钮
                        visible = interactiveItem.id == nowUIInteractiveKind.equipItemId;
                    }
                    break;
                case EEquipKind.饰品:
                    // Uses the same rule as pockets, applied to ornament slots.
                    if (interactiveItem.choosed)
                    {
                        //已经穿上就是隐藏按钮
                        visible = interactiveItem.id == nowUIInteractiveKind.equipItemId;
                    }
                    break;
            }
            settingBtn.Display(visible);

            // The description is filled last, after the button state is set.
            Describe(interactiveItem);
        }

        /// <summary>
        /// Called when a cell loses focus. It drops the selection so that the next Refresh falls
        /// back to the default focus; the argument is not used.
        /// </summary>
        public void EndPickOn(UIInteractiveItem interactiveItem)
        {
            selectedItemId = 0;
        }
    }
}
