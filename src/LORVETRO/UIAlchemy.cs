/*
 * Runs the alchemy window and its crafting animation. SwitchTab lists the recipes for a tab's
 * level. Picking a recipe parses its id from the row name, and InitCost builds the cost rows,
 * checks affordability and computes the maximum craftable count. StartMaking deducts each cost
 * times chooseNum and starts AlchemyAnimationController, whose FinishMaking calls InitCost again
 * so the counts reflect the spent materials. While the animation runs, update, clicks, focus
 * changes and closing are all ignored.
 */
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class AlchemyAnimationController : MakingAnimationController
    {
        public uint alchemyId;

        /// <summary>
        /// Stores the recipe id so FinishMaking can refresh that recipe's costs.
        /// </summary>
        public void StartMaking(ItemData itemData, uint alchemyId)
        {
            StartMaking(itemData);
            this.alchemyId = alchemyId;
        }

        /// <summary>
        /// After the base finish, rebuilds the cost panel from the new bag counts and updates the
        /// first-alchemy achievement.
        /// </summary>
        protected override void FinishMaking()
        {
            base.FinishMaking();
            ((UIAlchemy) uiMaking).InitCost(alchemyId);
            SaveService.UpdateAchievement(EAchievement.第一次炼金);
        }
    }

    /// <summary>
    /// One parsed cost line: item id, display name and amount per craft.
    /// </summary>
    public class AlchemyData
    {
        public uint itemId;
        public string name;
        public int num;

        public AlchemyData(uint itemId, string name, int num)
        {
            this.itemId = itemId;
            this.name = name;
            this.num = num;
        }
    }

    public class UIAlchemy : UIMaking
    {
        [Header("所需材料")]
        public GameObject cost_list;

        public GameObject cost_list_Item;

        [Header("动画")]
        public AlchemyAnimationController alchemyAnimation;

        private List<AlchemyTable> alchemyTables = new List<AlchemyTable>();
        private List<AlchemyData> alchemyCost = new List<AlchemyData>();

        public override void Init(params object[] data)
        {
            //UI外观
            frameName = EUIText.炼金;
            frameIcon = "标题炼金";
            base.Init(data);

            alchemyAnimation.uiMaking = this;
        }

        protected override void Update()
        {
            if (alchemyAnimation.isMaking) return;
            base.Update();
        }

        public override void Close(GameObject go = null)
        {
            if (alchemyAnimation.isMaking) return;
            base.Close(go);
        }

        public override bool SwitchTab(int tabIndex)
        {
            var success = base.SwitchTab(tabIndex);
            if (success)
            {
                AlchemyList();
            }

            return success;
        }

        private void AlchemyList()
        {
            itemGridScroll.Clear();
            // The tab index is used as the recipe level. Each row's name is the recipe id as text,
            // which PickOn and StartMaking parse back.
            alchemyTables = SingletonMonoBehaviour<TableService>.Instance.GetAlchemyTablesByLevel(nowTabIndex);
            for (var i = 0; i < alchemyTables.Count; i++)
            {
                var t = alchemyTables[i];
                var itemName = LocalizationService.GetItemName(TableService.GetItemTable(t.itemId));
                var go = itemGridScroll.CreateInteractiveItem<UIInteractive>(t.id.ToString(), itemName);
                go.x = 0;
                go.y = i;
                RegisterAllEvent(go);
            }

            itemGridScroll.ReposInteractivsScroll();
            InteractiveUIInit(itemGridScroll.interactiveList);
        }

        public void InitCost(uint alchemyId)
        {
            //刷新选中物品相关信息
            FTHelper.DestroyChildren(cost_list.transform);
            alchemyCost.Clear();
            AlchemyTable rankData = (AlchemyTable) ConfigDataManager.GetDataById<AlchemyTable>(alchemyId);
            var itemTable = TableService.GetItemTable(rankData.itemId);
            if (itemTable != null)
            {
                describeLabel.text = LocalizationService.GetItemDescribe(itemTable);
            }

            // The cost string holds "id,count" pairs separated by '|'. Id 999 is gold coins and
            // takes its name from the UI text.
            var cost = rankData.costIdName.Split('|');
            foreach (var c in cost)
            {
                var single = c.Split(',');
                var costItemId = uint.Parse(single[0]);
                var itemName = "";
                if (costItemId == 999)
                {
                    itemName = LocalizationService.GetUIText(EUIText.金币);
                }
                else
                {
                    itemName = LocalizationService.GetItemName(TableService.GetItemTable(costItemId));
                }

                alchemyCost.Add(new AlchemyData(costItemId, itemName, int.Parse(single[1])));
            }

            var rankResult = true;
            // maxMakingNum ends as the smallest haveNum / curNum across all costs, using integer
            // division. Example: 1000 gold at 300 each gives 3 and 5 herbs at 2 each gives 2, so
            // at most 2 crafts.
            maxMakingNum = 9999;
            var bagMgr = GameFacade.GetBagMgr();
            for (var i = 0; i < alchemyCost.Count; i++)
            {
                GameObject go = Instantiate(cost_list_Item);
                go.SetActive(true);
                go.name = alchemyCost[i].name;
                var t = go.transform;
                t.SetParent(cost_list.transform);
                t.localPosition = Vector3.zero;
                t.localScale = Vector3.one;
                var name = FTHelper.FindChildNodeComponent<UILabel>(go, "name");
                var number = FTHelper.FindChildNodeComponent<UILabel>(go, "number");
                name.text = alchemyCost[i].name;
                var curNum = alchemyCost[i].num;
                var haveNum = 0;
                if (alchemyCost[i].itemId == 999)
                {
                    haveNum = sceneProxy.PlayerData.goldCoin;
                }
                else
                {
                    var itemData = bagMgr.GetItemData(alchemyCost[i].itemId);
                    if (itemData != null)
                    {
                        haveNum = itemData.num;
                    }
                }

                // Shown as needed / owned.
                number.text = curNum + " / " + haveNum;
                var haveEnough = haveNum >= curNum;
                if (haveEnough == false)
                {
                    rankResult = false;
                }

                // Greys the row when the player is short of this item.
                DisableWindowLabel(go, !haveEnough);
                var itemMaxNum = haveNum / curNum;
                if (maxMakingNum > itemMaxNum)
                {
                    maxMakingNum = itemMaxNum;
                }
            }

            // Shows how many of the product are already in the bag.
            var _curItemDate = bagMgr.GetItemData(rankData.itemId);
            SetHasNum(_curItemDate == null ? 0 : _curItemDate.num);
            cost_list.GetComponent<UIGrid>().Reposition();
            // The quantity input is enabled only when every cost is affordable. The making button
            // is re-enabled here only with keyboard and mouse.
            EnableNumber(rankResult);
            if (FTConfig.kbMouseActive)
            {
                EnableMaking();
            }
        }

        /// <summary>
        /// Deducts every cost times chooseNum, with gold as the coin type and everything else as
        /// the recipe type. It then starts the animation for itemNum times chooseNum of the product
        /// and disables making until the animation's finish refreshes the costs.
        /// </summary>
        public override void StartMaking()
        {
            var itemId = uint.Parse(nowUIInteractive.gameObject.name);
            var bag = GameFacade.GetBagMgr();
            for (var i = 0; i < alchemyCost.Count; i++)
            {
                var itemType = alchemyCost[i].itemId == 999 ? EItemType.金币 : EItemType.配方;
                bag.DecreaseItemInBag(alchemyCost[i].itemId, alchemyCost[i].num * chooseNum, itemType);
            }

            var alchemyTable = (AlchemyTable) ConfigDataManager.GetDataById<AlchemyTable>(itemId);
            var itemNum = alchemyTable.itemNum * chooseNum;
            alchemyAnimation.StartMaking(new ItemData(alchemyTable.itemId, itemNum, (EItemType) alchemyTable.itemType), itemId);
            EnableMaking(false);
        }

        public override void UIClick(GameObject go)
        {
            if (alchemyAnimation.isMaking) return;
            base.UIClick(go);
        }

        public override void HandleUIInteractive(UIInteractive uIInteractive)
        {
            if (alchemyAnimation.isMaking) return;
            base.HandleUIInteractive(uIInteractive);
        }

        /// <summary>
        /// Scrolls to the picked row and loads the costs for the recipe id held in the row's name.
        /// </summary>
        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);
            itemGridScroll.Scroll(obj);
            var alchemyId = uint.Parse(obj.name);
            InitCost(alchemyId);
        }
    }
}
