/*
 * Keeps the player's bag in the scene's save data. It adds and removes items, answers queries
 * about them, rolls and spawns drops, and uses consumables. Every addition passes through
 * HandleIncreaseItem, which turns experience and gold into player stats and stores other items,
 * then FinishIncreaseItem runs pocket, mission, dialogue, guide and achievement hooks, sometimes
 * only after a global tip is closed. The public add and remove methods post CV_TIPITEM_ADD or
 * CV_TIPITEM_REMOVE, plus CV_ITEM_REFRESH for carriable consumables. Using a consumable applies
 * its effect first and removes one unit only when that effect succeeds.
 */
using System.Collections.Generic;
using Stars;
using UnityEngine;
namespace LORVETRO
{
    public class BagMgr : SubMgr
    {
        /// <summary>
        /// Adds a batch and posts at most one add tip and at most one refresh for the whole batch.
        /// An item that HandleIncreaseItem rejects (a non-positive num, or item 19 already owned)
        /// is left out of the tip. A null or empty list does nothing.
        /// </summary>
        public void IncreaseItemsInBag(List<ItemData> itemDatas)
        {
            if (itemDatas != null && itemDatas.Count > 0)
            {
                List<ItemData> newItemList = new List<ItemData>();
                bool consumeFlag = false;

                foreach (ItemData itemData in itemDatas)
                {
                    if (HandleIncreaseItem(itemData))
                    {
                        newItemList.Add(itemData);
                        // The consume table is consulted only for accepted 消耗 items, so three
                        // carriable items in one batch still cause a single refresh.
                        if (itemData.itemType == EItemType.消耗 && TableService.GetConsumeTable(itemData.itemId).carriable == 1)
                        {
                            consumeFlag = true;
                        }
                    }
                }

                if (newItemList.Count > 0)
                {
                    Game.Get().SendNotification("CV_TIPITEM_ADD", newItemList, null);
                }
                if (consumeFlag)
                {
                    Game.Get().SendNotification("CV_ITEM_REFRESH", null, null);
                }
            }
        }

        /// <summary>
        /// Single-item form of IncreaseItemsInBag: it builds the ItemData itself and sends nothing
        /// when the item is rejected.
        /// </summary>
        public void IncreaseItemInBag(uint itemId, int num, EItemType itemType)
        {
            ItemData itemData = new ItemData(itemId, num, itemType);
            if (!HandleIncreaseItem(itemData))
            {
                return;
            }

            List<ItemData> newItemList = new List<ItemData>();
            newItemList.Add(itemData);

            Game.Get().SendNotification("CV_TIPITEM_ADD", newItemList, null);

            if (itemData.itemType == EItemType.消耗 && TableService.GetConsumeTable(itemData.itemId).carriable == 1)
            {
                Game.Get().SendNotification("CV_ITEM_REFRESH", null, null);
            }
        }

        /// <summary>
        /// Returns whether the item was accepted, and callers notify only on true. 经验 and 金币
        /// amounts go straight to the player: the bag is not touched and FinishIncreaseItem is not
        /// run for them.
        /// </summary>
        private bool HandleIncreaseItem(ItemData itemData)
        {
            if (itemData.num <= 0)
            {
                return false;
            }
            if (itemData.itemType == EItemType.经验)
            {
                SingletonMonoBehaviour<PlayerService>.Instance.AddExp(itemData.num);
            }
            else if (itemData.itemType == EItemType.金币)
            {
                sceneProxy.PlayerData.goldCoin += itemData.num;
            }
            else
            {
                // HasItem defaults to a count of 1, so item 19 is refused once any unit of it is
                // in the bag.
                if (itemData.itemId == 19 && HasItem(itemData.itemId)) //拾音器本只能携带一个
                {
                    return false;
                }
                // The item is stored before any tip is shown, so it is already in the bag while
                // FinishIncreaseItem waits on the tip below.
                sceneProxy.BagData.AddItem(itemData);

                if (itemData.itemType == EItemType.珍贵 || itemData.itemType == EItemType.饰品 || itemData.itemType == EItemType.装备)
                {
                    // With guides on, finishing moves into the tip's callback while true is
                    // returned at once. The caller's add notification therefore goes out before
                    // the finishing hooks run.
                    if (FTConfig.setupConfig.showGuide)
                    {
                        if (itemData.itemTable == null)
                        {
                            itemData.itemTable = TableService.GetItemTable(itemData.itemId);
                        }
                        string name = LocalizationService.GetItemName(itemData.itemTable);
                        string describe = LocalizationService.GetItemDescribe(itemData.itemTable);
                        if (itemData.itemType == EItemType.装备)
                        {
                            EquipTable equipTable = TableService.GetEquipTable(itemData.itemId);
                            describe += "\n\n" + LocalizationService.GetEquipDescribe(equipTable);
                        }
                        string path = "Texture\\物品图标\\" + itemData.itemTable.iconName + ".png";
                        SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIString.获得X, name), describe,
                            () =>
                            {
                                FinishIncreaseItem(itemData);
                            },
                            null, false, path);
                    }
                    else
                    {
                        FinishIncreaseItem(itemData);
                    }
                }
                else
                {
                    FinishIncreaseItem(itemData);
                }
            }
            return true;
        }

        /// <summary>
        /// Post-add hooks run in this order. A carriable consumable gets a pocket entry if it lacks
        /// one. Missions and flow are then re-checked for ownership, murmur conditions fire, and
        /// specific item ids and types open guides or unlock achievements.
        /// </summary>
        private void FinishIncreaseItem(ItemData itemData)
        {
            uint itemId = itemData.itemId;
            if (itemData.itemType == EItemType.消耗 && TableService.GetConsumeTable(itemData.itemId).carriable == 1)
            {
                // Only the pocket of the hero named by saveData.currentHeroId receives the entry.
                PlayerInfo playerInfo = sceneProxy.GetPlayerInfo(sceneProxy.saveData.currentHeroId);
                if (!playerInfo.pocket.CheckContain(itemId))
                {
                    ItemTable itemTable = TableService.GetItemTable(itemId);
                    playerInfo.pocket.AddPocket(itemTable);
                }
            }
            GameFacade.GetTrackMgr().CheckMission(EMissionCondition.拥有物品, itemId);
            GameFacade.GetTrackMgr().CheckFlow();
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.获得道具, itemId);
            if (itemId == (uint)EItemId.手机)
            {
                sceneProxy.CheckAndOpenGuide(EGameGuide.道具);
            }
            else if (itemId == (uint)EItemId.猎枪)
            {
                sceneProxy.CheckAndOpenGuide(EGameGuide.狙击);
                SaveService.UpdateAchievement(EAchievement.获得猎枪);
            }
            else if (itemId == (uint)EItemId.流浪者娃娃)
            {
                SaveService.UpdateAchievement(EAchievement.获得娃娃);
            }
            else if (itemId == (uint)EItemId.气动改装)
            {
                SaveService.UpdateAchievement(EAchievement.获得气动改装);
            }
            else if (itemId == (uint)EItemId.守护之誓)
            {
                SaveService.UpdateAchievement(EAchievement.获得守护之誓);
            }
            else if (itemId == (uint)EItemId.赤藓矿石碎片)
            {
                SaveService.UpdateAchievement(EAchievement.第一次收集赤藓矿);
            }

            if (itemData.itemType == EItemType.饰品)
            {
                sceneProxy.CheckAndOpenGuide(EGameGuide.饰品);
                // The bag is keyed by item id, so this counts distinct 饰品 entries. The third
                // different one unlocks the achievement, and the count is skipped once that
                // achievement is open.
                if (!SaveService.SystemSave.CheckAchievementOpen((int)EAchievement.获得至少三个饰品) && GetItemListByType(itemData.itemType).Count >= 3)
                {
                    SaveService.UpdateAchievement(EAchievement.获得至少三个饰品);
                }
            }
            else if (itemData.itemType == EItemType.食谱 && !SaveService.SystemSave.CheckAchievementOpen((int)EAchievement.收集所有食谱))
            {
                // The number of 食谱 entries in the bag must equal the number of RecipeTable configs
                // exactly, for example 12 against 12.
                IConfig[] tempArr = Stars.ConfigDataManager.GetDataArrByName<RecipeTable>();
                if (GetItemListByType(itemData.itemType).Count == tempArr.Length)
                {
                    SaveService.UpdateAchievement(EAchievement.收集所有食谱);
                }
            }
        }

        public bool DecreaseItemInBag(uint itemId, int num, EItemType itemType)
        {
            ItemData itemData = new ItemData(itemId, num, itemType);
            return DecreaseItemInBag(itemData);
        }

        /// <summary>
        /// Returns false with no change when there is no save data. Gold is clamped at zero and
        /// always reports success: 30 gold minus 50 leaves 0 and returns true. Other types depend
        /// on BagData.RemoveItem, and notifications go out only on success.
        /// </summary>
        public bool DecreaseItemInBag(ItemData itemData)
        {
            SaveData saveData = sceneProxy.saveData;

            if (saveData != null)
            {
                bool success;
                if (itemData.itemType == EItemType.金币)
                {
                    sceneProxy.PlayerData.goldCoin -= itemData.num;
                    if (sceneProxy.PlayerData.goldCoin < 0)
                    {
                        sceneProxy.PlayerData.goldCoin = 0;
                    }
                    success = true;
                }
                else
                {
                    success = saveData.bagData.RemoveItem(itemData.itemId, itemData.num);
                }

                if (success)
                {
                    List<ItemData> tempList = new List<ItemData>();
                    tempList.Add(itemData);
                    Game.Get().SendNotification("CV_TIPITEM_REMOVE", tempList, null);
                    if (itemData.itemType == EItemType.消耗 && TableService.GetConsumeTable(itemData.itemId).carriable == 1)
                    {
                        Game.Get().SendNotification("CV_ITEM_REFRESH", null, null);
                    }
                }

                return success;
            }
            return false;

        }

        /// <summary>
        /// Returns a three-slot array aligned with idList positions, where slot i holds the bag
        /// item for idList[i] or null. It also zeroes ids that are no longer in the bag. Example:
        /// idList [5, 0, 7] with only item 5 owned returns [item5, null, null] and leaves idList as
        /// [5, 0, 0].
        /// </summary>
        public ItemData[] GetItemArrOfPocket(PocketInfo pocketInfo)
        {
            ItemData[] tempArr = new ItemData[3];
            List<uint> validIdList = new List<uint>();
            BagData bagData = sceneProxy.saveData.bagData;
            for (int i = 0; i < pocketInfo.idList.Count; i++)
            {
                uint itemId = pocketInfo.idList[i];
                if (itemId > 0 && bagData.items.ContainsKey(itemId))
                {
                    tempArr[i] = bagData.items[itemId];
                    validIdList.Add(itemId);
                }
            }
            for (int i = 0; i < pocketInfo.idList.Count; i++)
            {
                uint itemId = pocketInfo.idList[i];
                if (itemId > 0 && !validIdList.Contains(itemId))
                {
                    pocketInfo.idList[i] = 0;
                }
            }
            return tempArr;
        }

        /// <summary>
        /// Works like GetItemArrOfPocket but returns only owned items, in the bag's enumeration
        /// order rather than slot order. Stale ids are zeroed the same way.
        /// </summary>
        public List<ItemData> GetItemListOfPocket(PocketInfo pocketInfo)
        {
            List<ItemData> tempList = new List<ItemData>();
            List<uint> validIdList = new List<uint>();
            foreach (ItemData itemData in sceneProxy.saveData.bagData.items.Values)
            {
                if (pocketInfo.idList.Contains(itemData.itemId))
                {
                    tempList.Add(itemData);
                    validIdList.Add(itemData.itemId);
                }
            }
            for (int i = 0; i < pocketInfo.idList.Count; i++)
            {
                uint itemId = pocketInfo.idList[i];
                if (itemId > 0 && !validIdList.Contains(itemId))
                {
                    pocketInfo.idList[i] = 0;
                }
            }
            return tempList;
        }

        public List<ItemData> GetItemListByType(EItemType itemType)
        {
            List<ItemData> tempList = new List<ItemData>();
            foreach (ItemData itemData in sceneProxy.saveData.bagData.items.Values)
            {
                if (itemData.itemType == itemType)
                {
                    tempList.Add(itemData);
                }
            }
            return tempList;
        }

        /// <summary>
        /// Copies the bag values into a new list, so changing the list does not change the bag
        /// dictionary; the ItemData objects themselves are shared.
        /// </summary>
        public List<ItemData> GetALLItemList()
        {
            List<ItemData> tempList = new List<ItemData>();
            SaveData saveData = sceneProxy.saveData;
            tempList.AddRange(saveData.bagData.items.Values);
            return tempList;
        }

        /// <summary>
        /// True when the bag has an entry for itemId whose num is at least itemCount; a missing
        /// entry counts as zero.
        /// </summary>
        public bool HasItem(uint itemId, int itemCount = 1)
        {
            SaveData saveData = sceneProxy.saveData;
            if (saveData.bagData.items.ContainsKey(itemId))
            {
                if (saveData.bagData.items[itemId].num >= itemCount)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the stored ItemData itself, so edits to it change the bag, or null when the id
        /// is absent.
        /// </summary>
        public ItemData GetItemData(uint itemId)
        {
            SaveData saveData = sceneProxy.saveData;
            if (saveData.bagData.items.ContainsKey(itemId))
            {
                return saveData.bagData.items[itemId];
            }
            return null;
        }

        /// <summary>
        /// Weighted pick of one drop group, where each config owns the half-open range [lastTotal,
        /// total) of the summed weights. Example: weights 2, 3 and 5 give a total of 10 and ranges
        /// [0,2), [2,5) and [5,10), so a roll of 4 returns the second config's items. An empty list
        /// or weights that sum to zero leave no range that can hold the roll, and null is returned.
        /// </summary>
        public List<ItemData> GetItemDrop(List<DropConfig> dropConfigs)
        {
            int totalWeight = 0;
            foreach (DropConfig dropConfig in dropConfigs)
            {
                totalWeight += dropConfig.weight;
            }
            // The int overload of UnityEngine.Random.Range excludes its maximum, so for a positive
            // total the roll falls between 0 and totalWeight - 1.
            int random = UnityEngine.Random.Range(0, totalWeight);
            int lastTotal = 0;
            foreach (DropConfig dropConfig in dropConfigs)
            {
                int total = lastTotal + dropConfig.weight;
                if (random >= lastTotal && random < total)
                {
                    return dropConfig.dropItems;
                }
                lastTotal = total;
            }
            return null;
        }

        public void DropItems(List<DropConfig> dropConfigs, Vector3 dropPos, Vector3 targetPos)
        {
            List<ItemData> items = GetItemDrop(dropConfigs);
            if (items != null)
            {
                DropItems(items, dropPos, targetPos);
            }
        }

        /// <summary>
        /// Spawns one pickup per known item, each set up to travel from dropPos toward targetPos.
        /// Ids missing from the item table are skipped.
        /// </summary>
        public void DropItems(List<ItemData> itemDatas, Vector3 dropPos, Vector3 targetPos)
        {
            foreach (ItemData itemData in itemDatas)
            {
                // When item 99 is already owned the method returns instead of skipping, so items
                // later in the list are not spawned either.
                if (itemData.itemId == 99 && HasItem(itemData.itemId)) //只有一个碎片，拿到一个之后，剩下的不再掉落
                {
                    return;
                }
                ItemTable itemTable = TableService.GetItemTable(itemData.itemId);
                if (itemTable != null)
                {
                    GameObject obj = SingletonMonoBehaviour<GoCacheService>.Instance.DropItem;
                    obj.name = "物品:" + itemTable.name;
                    obj.transform.GetOrAddComponent<Item>().Init(itemData, dropPos, targetPos);
                }
            }
        }

        /// <summary>
        /// Applies a consumable's effect and removes one unit only on success, so a false result
        /// keeps the item. An id with no case below counts as success and is consumed with no
        /// effect here.
        /// </summary>
        public bool UseConsumItem(uint itemId)
        {
            ConsumeTable consumeTable = TableService.GetConsumeTable(itemId);
            // Item 100 only opens UIOptionSlot with its itemValue truncated to int and returns
            // false, so this call never consumes it.
            if (itemId == 100) //自定义按钮
            {
                int itemValue = (int)consumeTable.itemValue;
                SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIOptionSlot, itemId, itemValue);
                return false;
            }
            bool success = false;
            switch (itemId)
            {
                case (uint)EItemId.伤药:
                case (uint)EItemId.好伤药:
                case (uint)EItemId.红杉果:
                case (uint)EItemId.顶级伤药:
                    success = HandleHp(consumeTable);
                    break;
                case (uint)EItemId.熔心药剂:
                    success = HandleAtk(consumeTable);
                    break;
                case (uint)EItemId.神蕴药剂:
                    success = HandleKe(consumeTable);
                    break;
                case (uint)EItemId.可可乐:
                case (uint)EItemId.薄暮花酸奶:
                case (uint)EItemId.解毒药:
                case (uint)EItemId.蜜酒:
                case (uint)EItemId.麦酒:
                    success = HandleBuff(consumeTable);
                    break;
                // Needs a ShiLing whose pocket can still extend. That pocket gains one slot, and
                // the other player (浮叶 when the ShiLing is 红莲, otherwise 红莲) gains one too if it
                // can. Success, and so consumption, depends only on the first extension.
                case (uint)EItemId.零食扣:
                    ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                    if (shiLing != null)
                    {
                        PlayerInfo playerInfo = shiLing.info;
                        if (playerInfo.pocket.CheckSlotExtendable())
                        {
                            playerInfo.pocket.ExtendSlot(1);
                            PlayerInfo anotherPlayerInfo = sceneProxy.GetPlayerInfo(shiLing.playerId == EPlayerId.红莲 ? EPlayerId.浮叶 : EPlayerId.红莲);
                            if (anotherPlayerInfo != null)
                            {
                                if (anotherPlayerInfo.pocket.CheckSlotExtendable())
                                {
                                    anotherPlayerInfo.pocket.ExtendSlot(1);
                                }
                            }
                            success = true;
                            Game.Get().SendNotification("CV_TIPTEXT_SHOW", LocalizationService.GetUIText(EUIString.零食槽位加X, 1), null);
                        }
                    }
                    break;
                default:
                    success = true;
                    break;
            }
            if (success)
            {
                // Goes through the facade's BagMgr, which sends the removal tip and, for carriable
                // consumables, the refresh.
                GameFacade.GetBagMgr().DecreaseItemInBag(itemId, 1, EItemType.消耗);
            }
            return success;
        }

        /// <summary>
        /// Heals only when the hero's hp rate is not 1. At full rate it shows an info message and
        /// returns false, so the item is kept. Consume table id 125 also adds the 红杉果 buff.
        /// </summary>
        private bool HandleHp(ConsumeTable consumeTable)
        {
            Player player = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
            if (player.GetHpRate() != 1)
            {
                player.AddHP((int)consumeTable.itemValue, player, true);
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(422, 1, false, EAudioType.音效);
                if (consumeTable.id == 125)
                {
                    player.AddBuff(EBuff.红杉果, player);
                }
                return true;
            }
            Game.Get().SendNotification("CV_GAME_INFO", new TextInfo(LocalizationService.GetUIText(EUIText.体力已满)), null);
            return false;
        }

        /// <summary>
        /// Adds itemValue rounded to an int (2.6 adds 3) to ATKAddition on the hero, and on the
        /// ShiLing when one exists. It always succeeds, so the item is always consumed.
        /// </summary>
        private bool HandleAtk(ConsumeTable consumeTable)
        {
            int value = Mathf.RoundToInt(consumeTable.itemValue);
            SingletonMonoBehaviour<PlayerService>.Instance.Hero.info.attr.ATKAddition += value;
            ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
            if (shiLing)
            {
                shiLing.info.attr.ATKAddition += value;
            }
            Game.Get().SendNotification("CV_TIPTEXT_SHOW", LocalizationService.GetUIText(EUIText.战斗力提升), null);
            return true;
        }

        /// <summary>
        /// Fails and keeps the item when CheckKeFull reports full. Otherwise it posts CV_KE_ADD
        /// with the raw itemValue for the listener to apply.
        /// </summary>
        private bool HandleKe(ConsumeTable consumeTable)
        {
            if (sceneProxy.CheckKeFull())
            {
                Game.Get().SendNotification("CV_GAME_INFO", new TextInfo(LocalizationService.GetUIText(EUIText.刻槽已满)), null);
                return false;
            }
            Game.Get().SendNotification("CV_KE_ADD", consumeTable.itemValue, null);
            Game.Get().SendNotification("CV_TIPTEXT_SHOW", LocalizationService.GetUIText(EUIString.获得X刻, consumeTable.itemValue), null);
            return true;
        }

        /// <summary>
        /// Ids 96 and 131 clear debuffs instead of adding one. Any other id casts itemValue to an
        /// EBuff, so an itemValue of 4 adds (EBuff)4. The method always returns true.
        /// </summary>
        private bool HandleBuff(ConsumeTable consumeTable)
        {
            Hero hero = SingletonMonoBehaviour<PlayerService>.Instance.Hero;
            if (consumeTable.id == 96)
            {
                hero.info.ClearAllDeBuff(hero);
                return true;
            }
            else if (consumeTable.id == 131)
            {
                hero.info.ClearPoinsonDeBuff(hero);
                return true;
            }
            else
            {
                EBuff eBuff = (EBuff)consumeTable.itemValue;
                hero.AddBuff(eBuff, hero);
                return true;
            }
        }
    }
}
