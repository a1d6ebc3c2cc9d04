/*
 * Cooking screen built on UIMaking. Each tab lists the recipes the player owns. Picking one parses
 * its ingredients, shows needed versus held counts and caps how many can be made. StartMaking
 * removes the ingredients and hands the product to CookingAnimationController. While that
 * animation is making, Update, Close, clicks and item handling are ignored. When it finishes, the
 * animation calls InitCost to refresh the counts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// One ingredient of the selected recipe: item id, localised name and count needed per dish.
    /// </summary>
    public class CookingData
    {
        public uint CookingDataId;
        public string name;
        public int num;

        public CookingData(uint CookingDataID, string name, int num)
        {
            this.CookingDataId = CookingDataID;
            this.name = name;
            this.num = num;
        }
    }
    //烹饪界面
    public class UICooking : UIMaking
    {
        [Header("所需食材")]
        public GameObject FoodList;
        public GameObject FoodList_Item;

        [Header("动画")]
        public CookingAnimationController cookingAnimation;

        /// <summary>
        /// Cai_Liao holds the current tab's recipe rows, bag_Shi_PU the recipe items in the bag,
        /// and Shi_Pu their match, which is listed. Need_Food holds the ingredients of
        /// selectedRecipeId.
        /// </summary>
        List<ItemData> bag_Shi_PU = new List<ItemData>();
        List<RecipeTable> Cai_Liao = new List<RecipeTable>();
        List<RecipeTable> Shi_Pu = new List<RecipeTable>();
        List<CookingData> Need_Food = new List<CookingData>();

        /// <summary>
        /// Set by PickOn; InitCost and StartMaking look the recipe up by it.
        /// </summary>
        private uint selectedRecipeId;//选配方的Id
        public override void Init(params object[] data)
        {
            frameName = EUIText.烹饪;
            frameIcon = "标题烹饪";
            base.Init(data);

            // Links the animation back so its finish can call InitCost.
            this.cookingAnimation.uiMaking = this;
        }

        protected override void Update()
        {
            if (cookingAnimation.isMaking) return;
            base.Update();
        }

        public override void Close(GameObject go = null)
        {
            if (cookingAnimation.isMaking) return;
            base.Close(go);
        }


        public override bool SwitchTab(int tabIndex)
        {
            bool isModify = base.SwitchTab(tabIndex);
            // Rebuilds only when the tab changed; with no owned recipes, it also clears the
            // description and ingredient rows.
            if (isModify)
            {
                InitRecipes();
                if (Shi_Pu.Count == 0)
                {
                    describeLabel.text = "";
                    FTHelper.DestroyChildren(FoodList.transform);
                }
            }
            return isModify;
        }

        void InitRecipes()//初始化食谱
        {
            this.itemGridScroll.Clear();

            FTHelper.DestroyChildren(FoodList.transform);
            Need_Food.Clear();
            Shi_Pu.Clear();
            Cai_Liao = Stars.SingletonMonoBehaviour<TableService>.Instance.GetRecipeTablesByType(nowTabIndex);//先按类型用食谱筛选，料理包括烹饪食谱和料理食谱
            bag_Shi_PU = GameFacade.GetBagMgr().GetItemListByType(EItemType.食谱);//获取现有食谱列表
            // Shi_Pu follows the bag's order, not the table's.
            foreach (var prop1 in bag_Shi_PU)//背包里的食谱
            {
                foreach (var prop2 in Cai_Liao)//食谱表里的食谱
                {
                    if (prop2.id == prop1.itemId)
                    {
                        Shi_Pu.Add(prop2);//筛选有的食谱
                    }
                }
            }
            if (Shi_Pu.Count == 0 || Shi_Pu[0] == null)
            {
                EnableNumber(false);
                return;
            }
            for (int i = 0; i < Shi_Pu.Count; i++)//列出来
            {
                RecipeTable data = Shi_Pu[i];
                string name = LocalizationService.GetItemName(TableService.GetItemTable(data.id));
                // The row is named by the recipe id, which PickOn parses back with uint.Parse; y
                // is the list index.
                UIInteractive recipe = this.itemGridScroll.CreateInteractiveItem<UIInteractive>(data.id.ToString(), name);
                recipe.x = 0;
                recipe.y = i;
                this.RegisterAllEvent(recipe);
            }
            this.itemGridScroll.ReposInteractivsScroll();
            InteractiveUIInit(this.itemGridScroll.interactiveList, true);
        }

        public void InitCost()
        {
            FTHelper.DestroyChildren(FoodList.transform);
            Need_Food.Clear();
            RecipeTable sp = (RecipeTable)Stars.ConfigDataManager.GetDataById<RecipeTable>(selectedRecipeId);//根据id查询此菜谱表

            ItemTable item = TableService.GetItemTable(sp.itemId);
            if (item != null)
            {
                describeLabel.text = LocalizationService.GetItemDescribe(item);
            }

            // cookingIdName holds "id,count" pairs split by '|'; e.g. "12,2|15,1" gives item 12 ×2
            // and item 15 ×1. A malformed entry makes Parse throw.
            var actualArray = sp.cookingIdName.Split('|');//获取他的食材表

            foreach (string all in actualArray)
            {
                var oneFood = all.Split(',');
                uint foodid = uint.Parse(oneFood[0]);

                string name = LocalizationService.GetItemName(TableService.GetItemTable(foodid));
                Need_Food.Add(new CookingData(foodid, name, int.Parse(oneFood[1])));
            }

            bool flag = true;
            // Starts high and drops to the smallest held/needed ratio. E.g. needs 2 and 1 with 7
            // and 2 held gives min(7/2, 2/1) = min(3, 2) = 2; a missing or short ingredient makes
            // it 0.
            this.maxMakingNum = 9999;
            BagMgr bag = GameFacade.GetBagMgr();
            for (int i = 0; i < Need_Food.Count; i++)//列出材料
            {
                GameObject foodList_Item = GameObject.Instantiate(FoodList_Item);
                foodList_Item.SetActive(true);
                foodList_Item.name = Need_Food[i].name;
                Transform transform = foodList_Item.transform;
                transform.SetParent(FoodList.transform);
                transform.localPosition = Vector3.zero;
                transform.localScale = Vector3.one;

                UILabel name = FTHelper.FindChildNodeComponent<UILabel>(foodList_Item, "name");//可传NAME text
                UILabel number = FTHelper.FindChildNodeComponent<UILabel>(foodList_Item, "number");

                name.text = Need_Food[i].name;

                bool isHaveEnough = true;
                ItemData itemData = bag.GetItemData(Need_Food[i].CookingDataId);
                int num = itemData == null ? 0 : itemData.num;
                if (itemData != null)
                {
                    if (itemData.num < Need_Food[i].num)
                    {
                        isHaveEnough = false;
                    }
                }
                else
                {
                    isHaveEnough = false;
                }

                number.text = Need_Food[i].num.ToString() + " / " + num.ToString();


                if (!isHaveEnough)
                {
                    flag = false;
                }

                DisableWindowLabel(foodList_Item, !isHaveEnough);

                // Integer division, so leftovers that can't make a whole dish are dropped.
                int itemMaxNum = isHaveEnough ? itemData.num / Need_Food[i].num : 0;
                if (this.maxMakingNum > itemMaxNum)
                {
                    this.maxMakingNum = itemMaxNum;
                }
            }

            ItemData data = bag.GetItemData(sp.itemId);

            // Shows how many of the finished product are already held.
            SetHasNum(data == null ? 0 : data.num, 0);//现存数量

            FoodList.GetComponent<UIGrid>().Reposition();//重设所有的位置

            //有一个不满足则不可按;则不可按
            EnableNumber(flag);

            if (FTConfig.kbMouseActive)
            {
                EnableMaking(true);
            }
        }

        //开始做的时候，将动画头动画话
        public override void StartMaking()
        {
            // Removes need × chooseNum of each ingredient, e.g. need 2 with chooseNum 3 removes 6.
            // The animation gets recipe.cookingNum × chooseNum of the product. Counts are not
            // checked here.
            BagData bag = this.sceneProxy.BagData;
            for (int i = 0; i < Need_Food.Count; i++)
            {
                bag.RemoveItem(Need_Food[i].CookingDataId, Need_Food[i].num * chooseNum);
            }

            var recipe = (RecipeTable)Stars.ConfigDataManager.GetDataById<RecipeTable>(selectedRecipeId);
            this.cookingAnimation.StartMaking(new ItemData(recipe.itemId, recipe.cookingNum * chooseNum, (EItemType)(int)recipe.itemType));

            EnableMaking(false);
        }


        public override void UIClick(GameObject go)
        {
            // Clicks are ignored while the animation is making.
            if (this.cookingAnimation.isMaking) return;
            base.UIClick(go);
        }


        public override void HandleUIInteractive(UIInteractive uIInteractive)
        {
            if (this.cookingAnimation.isMaking) return;
            base.HandleUIInteractive(uIInteractive);
        }

        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);
            // Brings the row into view, reads the recipe id from its name, and rebuilds the cost
            // list.
            this.itemGridScroll.Scroll(obj);
            uint id = uint.Parse(obj.name);
            this.selectedRecipeId = id;
            InitCost();
        }
    }
}
