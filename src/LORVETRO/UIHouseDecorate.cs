/*
 * Lets the player pick decoration items for the house scene and swaps the matching scene objects.
 * Init sorts the bag's choosable decoration items into one list per slot by item id range. It then
 * builds one slot widget per EDecorateType except 无, each showing the item stored for that type in
 * sceneProxy.DecorateDic. Picking a slot selects it and loads its list into FurnitureList, and
 * triggering it shows the right-hand grid built from that list. Picking an entry there runs
 * DoDecorate, which stores the new id, refreshes the slot icon and title, and replaces the scene
 * object named after the slot type. On non-mobile input, Update steps into editing, and Close
 * steps back one level instead of closing while editing is active.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using Stars;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class UIHouseDecorate : UIFrame
    {
        /// <summary>
        /// Template copied once per decorate type in Init; each copy is activated explicitly after
        /// instantiation.
        /// </summary>
        public GameObject decoratePrefab;

        /// <summary>
        /// Right-hand list of choices for the selected slot; created in Init, then cleared and
        /// rebuilt by CreateFurnitureList each time a slot is triggered.
        /// </summary>
        private UIGridScroll itemGridScroll;

        /// <summary>
        /// Slot picked last, set only in PickOn. CreateFurnitureList, DoDecorate and
        /// UpdateFrameTitle read it without a null check, so a slot must be picked before they run.
        /// </summary>
        private UIInteractiveDecorate selectedInteractiveDecorate;

        /// <summary>
        /// Left list title, assigned only in InitDesktop; UpdateFrameTitle writes to it when
        /// FTConfig.HandheldMode is off.
        /// </summary>
        private UITitle desktopTitle;
        /// <summary>
        /// Set by the first confirm press in Update; once it is true, later confirm presses go to
        /// the allowEditting branch.
        /// </summary>
        private bool enterEdittingMode;
        /// <summary>
        /// Set by the second confirm press; Close checks it to step focus back to the slots instead
        /// of closing the panel.
        /// </summary>
        private bool allowEditting;

        /// <summary>
        /// Scene node holding the replaceable objects; DoDecorate destroys and re-creates its
        /// children, so it must be found before any decoration is applied.
        /// </summary>
        private Transform hotelComponentParentNode;

        #region[生命周期]
        
        /// <summary>
        /// itemGridScroll is created before base.Init because the InitHandheld and InitDesktop
        /// overrides dereference it. The slot widgets are built only after base.Init.
        /// </summary>
        public override void Init(params object[] data)
        {
            frameName = EUIText.家居装饰;

            frameIcon = "标题家装";

            itemGridScroll = CreateGridScroll(rightGridTransArr[0]);

            // Looked up once on the map that is current when the panel opens; DoDecorate works
            // under this node from then on.
            hotelComponentParentNode = FTHelper.FindChildNode(GameFacade.GetMapMgr().nowMapTrans.gameObject, "可更换组件");

            //左侧家具
            FTConfig.SetGoScale(leftTransArr[0]);

	        CurMediator = new UIHouseDecorateMediator(UIHouseDecorateMediator.NAME, this);
	        // Fills the per-slot item lists that PickOn later copies into FurnitureList.
	        InitItem();

            //调用泛型对话框基类的Init成员方法 初始化元素
	        base.Init(data);

            // The item list stays hidden until a slot is triggered; Trigger shows it and picking a
            // slot hides it again.
            rightGridTransArr[0].gameObject.SetActive(false);
		
            // Grid coordinates for slot navigation in two columns. x alternates between 0 and 1,
            // and y grows after every second slot: the first slot gets (0,0), the second (1,0),
            // the third (0,1).
            int x = 0;
            int y = 0;
            foreach (EDecorateType type in (EDecorateType[]) Enum.GetValues(typeof (EDecorateType)))
            {
                if (type == EDecorateType.无)
                {
                    continue;
                }
                
                GameObject decorateObj = Instantiate(decoratePrefab);
                decorateObj.SetActive(true);
                // The parent is the child of the left panel named exactly like the enum member, so
                // the layout needs one such node per type. Position and scale are reset next
                // because SetParent keeps world values by default.
                decorateObj.transform.SetParent(FTHelper.FindChildNode(leftTransArr[0].gameObject, type.ToString()));
                decorateObj.transform.localPosition = Vector3.zero;
                decorateObj.transform.localScale = Vector3.one;
                UIInteractiveDecorate uiInteractiveDecorate = decorateObj.transform.GetOrAddComponent<UIInteractiveDecorate>();
                uiInteractiveDecorate.decorateType = type;
                uiInteractiveDecorate.x = x;
                uiInteractiveDecorate.y = y;
                // Registration plus the list entry let Update and Close hand every slot to
                // InteractiveUIInit.
                RegisterAllEvent(uiInteractiveDecorate);
                interactiveDecorateList.Add(uiInteractiveDecorate);
                // Shows the item currently stored in DecorateDic for this slot's type.
                RefreshFurnitureIcon(decorateObj);
                x++;
                if (x > 1)
                {
                    x = 0;
                    y++;
                }
            }
        }

        #region[生命周期 物品填充]

        /// <summary>
        /// 初始化种类和物品
        /// </summary>
        private void InitItem()
        {
            // Clearing first keeps repeated calls from adding the same tables twice.
            wallList.Clear();
            floorList.Clear();
            bedList.Clear();
            chairList.Clear();
            picture_1_List.Clear();
            picture_2_List.Clear();
            itemDatas = GameFacade.GetBagMgr().GetItemListByType(EItemType.装饰);
            foreach (ItemData itemData in itemDatas)
            {
                ItemTable itemTable = TableService.GetItemTable(itemData.itemId);
                // Items whose table has choosable equal to 0 are left out of every list.
                if (itemTable.choosable == 0) continue;
                // Each slot owns a block of 50 item ids: 500–549 wall, 550–599 floor, 600–649 bed,
                // 650–699 table and chairs, 700–749 picture 1, 750–799 picture 2. For example, id
                // 612 lands in bedList, and ids outside 500–799 land nowhere. A bag entry adds its
                // table once, so repeated entries give repeated choices.
                if (itemData.itemId >= 500 && itemData.itemId < 550)
                {
                    wallList.Add(itemTable);
                }

                if (itemData.itemId >= 550 && itemData.itemId < 600)
                {
                    floorList.Add(itemTable);
                }

                if (itemData.itemId >= 600 && itemData.itemId < 650)
                {
                    bedList.Add(itemTable);
                }

                if (itemData.itemId >= 650 && itemData.itemId < 700)
                {
                    chairList.Add(itemTable);
                }

                if (itemData.itemId >= 700 && itemData.itemId < 750)
                {
                    picture_1_List.Add(itemTable);
                }

                if (itemData.itemId >= 750 && itemData.itemId < 800)
                {
                    picture_2_List.Add(itemTable);
                }
                
             
            }
        }

        #endregion

        protected override void InitHandheld()
        {
            base.InitHandheld();

            // The same width is given to the handheld panel and to the item grid so the two line
            // up.
            var listWidth = 600;
            (frameMono as UIFrameHandheld).SetPanel(listWidth);

            itemGridScroll.InitItemDefault(listWidth,true);
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();

            itemGridScroll.InitItemDefault(360,true);
            
            UIFrameDesktop frameDesktop = frameMono as UIFrameDesktop;
            
            // Left slot panel is 750 by 600 and the right list 400 by 600; the left title is kept
            // so UpdateFrameTitle can rewrite it.
            UIListFrame frameLeft = frameDesktop.CreateListFrame(leftTransArr[0], 750, 600, this);
            desktopTitle = frameDesktop.SetListTitle(frameLeft, frameName, frameIcon);
            
            UIListFrame frameRight = frameDesktop.CreateListFrame(rightGridTransArr[0], 400, 600, scrollView: itemGridScroll.scrollView, scrollBar: itemGridScroll.scrollBar);
            
            frameRight.SetFrameStyle(EFrameStyle.金色);
            frameDesktop.SetListTitle(frameRight, EUIText.选择风格);
            
            // On Steam Deck, the two panels are pushed apart horizontally by the scaled offset of
            // 600.
            if(FTConfig.isSteamDeck)
            {
                float left = FTConfig.GetScaleOffsetX(600f);
                float right = FTConfig.GetScaleOffsetX(600f);
                
                leftTransArr[0].localPosition += new Vector3(-left, 0, 0);
                rightGridTransArr[0].localPosition += new Vector3(right, 0, 0);
            }
        }

        public void Update()
        {
            if (FTConfig.MobileMode) return;
            
            InputKey();
            // The first confirm press puts focus on the slot widgets. The second press uses the
            // focused widget and enables editing, and further presses do nothing here until Close
            // clears allowEditting.
            if (InputService.CheckUIOK())
            {
                if (!enterEdittingMode)
                {
                    InteractiveUIInit(interactiveDecorateList,true);
                    enterEdittingMode = true;
                }
                else if (!allowEditting)
                {
                    if (nowUIInteractive != null)
                    {
                        nowUIInteractive.Use();
                    }
                    allowEditting = true;
                }
            }
            if (InputService.CheckUICancel())
            {
                // Close may only step back one level rather than close; see its override.
                Close();
            }
        }
        public override void Close(GameObject go = null)
        {
            // While editing with FTConfig.handlerActive set, cancel returns focus to the slots.
            // With no slot picked, every slot is reinitialised. Otherwise, focus is cleared first
            // and then set back on the selected slot. The method returns before base.Close, so the
            // panel stays open.
            if (allowEditting && FTConfig.handlerActive)
            {
                if (selectedInteractiveDecorate == null)
                {
                    InteractiveUIInit(interactiveDecorateList,true);
                }
                else
                {
                    nowUIInteractive = null;
                    InteractiveUIInit(interactiveDecorateList,false);
                    SetNowUIInteractive(selectedInteractiveDecorate,false);
                }
                allowEditting = false;
                return;
            }
            base.Close(go);
        }
        #endregion
        
        #region[功能函数]

        /// <summary>
        /// Copies rather than aliasing, so FurnitureList.Clear on the next pick leaves the per-slot
        /// source lists intact.
        /// </summary>
        private void CurrentFurniture(List<ItemTable> furniture)
        {
            FurnitureList.Clear();
            foreach (var itemTable in furniture)
            {
                FurnitureList.Add(itemTable);
            }
        }


        /// <summary>
        /// Stores the table on the widget for UpdateFrameTitle and draws it into the child named
        /// "Icon".
        /// </summary>
        private void RefreshFurnitureIcon(GameObject obj)
        {
            UIInteractiveDecorate uiInteractiveDecorate = obj.GetComponent<UIInteractiveDecorate>();
            // The slot's type must already have an entry in DecorateDic.
            uint currentWallId = sceneProxy.DecorateDic[uiInteractiveDecorate.decorateType];
            ItemTable itemTable = TableService.GetItemTable(currentWallId);
            uiInteractiveDecorate.itemTable = itemTable;
            FTConfig.SetItemTexture(FTHelper.FindChildNodeComponent<UITexture>(obj, "Icon"), currentWallId, itemTable);
        }
	
        /// <summary>
        /// 创建家具列表
        /// </summary>
        private void CreateFurnitureList()
        {
            itemGridScroll.Clear();
		
            //选中的下一页面
            int y = 0;
            
            UIInteractiveItem selectUiInteractive = null;
            UIInteractiveItem uiInteractive = null;
            // One single-column entry per FurnitureList item in list order, with y equal to its
            // index.
            for (int i = 0; i < FurnitureList.Count; i++)
            {
                UIInteractiveItem uiTextInteractive =
                    itemGridScroll.CreateInteractiveItem<UIInteractiveItem>(FurnitureList[i].name,LocalizationService.GetItemName(FurnitureList[i]));
		
                uiTextInteractive.id = FurnitureList[i].id;
                uiTextInteractive.x = 0;
                uiTextInteractive.y = y;
                RegisterAllEvent(uiTextInteractive);

                // The first entry is the fallback focus target.
                if (y == 0)
                {
                    selectUiInteractive = uiTextInteractive;
                }

                // Matches the id DoDecorate last wrote into the slot, so reopening a list focuses
                // the item already in use.
                if (FurnitureList[i].id == selectedInteractiveDecorate.id)
                {
                    uiInteractive = uiTextInteractive;
                }

                y++;
            }

            // With an empty list, focus is left unchanged and only the grid is repositioned.
            if (y > 0)
            {
                nowUIInteractive = null;
                InteractiveUIInit(itemGridScroll.interactiveList, false);
                // Prefers the in-use item; otherwise the first entry gets focus.
                SetNowUIInteractive(uiInteractive == null? selectUiInteractive : uiInteractive); 
            }
            
            itemGridScroll.ReposInteractivsScroll();
        }

        /// <summary>
        /// Treats nowUIInteractive as the picked list entry. The data, icon and title are updated
        /// before the scene object is swapped.
        /// </summary>
        public void DoDecorate()
        {
            selectedInteractiveDecorate.id = nowUIInteractive.id;
            sceneProxy.DecorateDic[selectedInteractiveDecorate.decorateType] = selectedInteractiveDecorate.id;
            RefreshFurnitureIcon(selectedInteractiveDecorate.gameObject);
            UpdateFrameTitle();
            
            //删除世界内对应组件
            var goName = selectedInteractiveDecorate.decorateType.ToString();
            // Removes the scene child named after the slot type; it has to exist under
            // hotelComponentParentNode.
            Destroy(FTHelper.FindChildNode(hotelComponentParentNode.gameObject, goName).gameObject);

            // The prefab file name is taken from the picked entry's GameObject name.
            var componentGoName = nowUIInteractive.gameObject.name;
            //创建新组件
            GameObject go = Stars.ResourceMgr.GetGameObject($"Prefabs\\Map\\texture\\酒馆二楼\\可替换组件\\{componentGoName}.prefab", null, goName);
            // The prefab's own local position is read before SetParent and reapplied after it,
            // because SetParent keeps world position by default.
            Vector3 pos = go.transform.localPosition;
            go.transform.SetParent(hotelComponentParentNode);
            go.transform.localPosition = pos;
            go.transform.localScale = Vector3.one;
            // Puts the new sprites in the map sort order.
            FTHelper.AddRenderOrder<SpriteRenderer>(go.transform, FTConfig.mapSortOrder, null);
        }

        #endregion
        
        
        #region[UI重写方法]
        /// <summary>
        /// Only slot widgets react. Triggering one opens the item list built from FurnitureList;
        /// other widgets skip even base.Trigger.
        /// </summary>
        public override void Trigger(GameObject obj)
        {
            var uiInteractive = obj.GetComponent<UIInteractive>();
            if (uiInteractive != null)
            {
                if (uiInteractive is UIInteractiveDecorate)
                {
                    base.Trigger(obj);
                    rightGridTransArr[0].gameObject.SetActive(true);
                    CreateFurnitureList();
                }
            }
        }
        public override void PickOn(GameObject obj)
        {
            base.PickOn(obj);
            var uiInteractive = obj.GetComponent<UIInteractive>();

            if (uiInteractive != null)
            {
                // Picking a list entry applies it to the selected slot.
                if (uiInteractive is UIInteractiveItem)
                {
                    DoDecorate();
                }
                else if (uiInteractive is UIInteractiveDecorate)
                {
                    // Selecting a slot loads its choices into FurnitureList; a type without a case
                    // leaves FurnitureList as it was. The icon and highlight are enlarged by 1.15
                    // while picked, and the item list is hidden until the slot is triggered.
                    selectedInteractiveDecorate = (UIInteractiveDecorate)uiInteractive;
                    
                    switch (selectedInteractiveDecorate.decorateType)
                    {
                        case EDecorateType.墙面:CurrentFurniture(wallList);break;
                        case EDecorateType.地面:CurrentFurniture(floorList);break;
                        case EDecorateType.床铺:CurrentFurniture(bedList);break;
                        case EDecorateType.桌椅:CurrentFurniture(chairList);break;
                        case EDecorateType.挂画1:CurrentFurniture(picture_1_List);break;
                        case EDecorateType.挂画2:CurrentFurniture(picture_2_List);break;
                    }

                    obj.FindChildNode("Icon").localScale = Vector3.one * 1.15f;
                    obj.FindChildNode("bgPickOn").localScale = Vector3.one * 1.15f;
                    
                    UpdateFrameTitle();
                    rightGridTransArr[0].gameObject.SetActive(false);
                }
            }
        }

        private void UpdateFrameTitle()
        {
            // Shows "panel name / current item name" using the table that RefreshFurnitureIcon
            // stored on the selected slot.
            string frameText = LocalizationService.GetUIText(frameName) + " / " + LocalizationService.GetItemName(selectedInteractiveDecorate.itemTable);

            if (FTConfig.HandheldMode)
            {
                frameMono.uiFrameTitle.UpdateText(frameText);
            }
            else
            {
                desktopTitle.UpdateText(frameText);
            }
        }

        public override void EndPickOn(GameObject obj)
        {
            base.EndPickOn(obj);
            
            // For slots, this undoes the 1.15 enlargement from PickOn and refreshes the title.
            var uiInteractiveDecorate = obj.GetComponent<UIInteractiveDecorate>();
            if (uiInteractiveDecorate != null)
            {                    
                UpdateFrameTitle();
                    
                obj.FindChildNode("Icon").localScale = Vector3.one;
                obj.FindChildNode("bgPickOn").localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Ignores null, inactive, disabled or already focused widgets. Moving to a slot ends the
        /// highlight of a different previously selected slot. Moving to a list entry ends the
        /// current highlight only when it is not a slot, so the selected slot stays marked while
        /// items are browsed.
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
                    if (uiInteractive is UIInteractiveDecorate)
                    {
                        if(selectedInteractiveDecorate != null && selectedInteractiveDecorate != uiInteractive)
                        {
                            selectedInteractiveDecorate.EndPitchOn();
                        }
                    }
                    else if (nowUIInteractive != null && !(nowUIInteractive is UIInteractiveDecorate))
                    {
                        nowUIInteractive.EndPitchOn();
                    }
                }
                SetNowUIInteractive(uiInteractive,false);
            }
        }

        /// <summary>
        /// Slots show focus through their "bgPickOn" child; other widgets use the base behaviour.
        /// </summary>
        public override void FocusBg(GameObject obj, bool isFocus)
        {
            UIInteractiveDecorate uiInteractive = obj.GetComponent<UIInteractiveDecorate>();
            if (uiInteractive != null)
            {
                Transform bgPick = FTHelper.FindChildNode(obj, "bgPickOn");
                if (bgPick)
                {
                    bgPick.gameObject.SetActive(isFocus);
                }
            }
            else
            {
                base.FocusBg(obj, isFocus);
            }
        }
        #endregion

        #region[界面变量]

        #region[UI列表数据]

        /// <summary>
        /// Slot widgets built in Init and passed to InteractiveUIInit.
        /// </summary>
        private List<UIInteractive> interactiveDecorateList = new List<UIInteractive>();
        /// <summary>
        /// Bag items of type 装饰 read by InitItem.
        /// </summary>
        private List<ItemData> itemDatas = new List<ItemData>();
		
        // 墙面
        private List<ItemTable> wallList = new List<ItemTable>();
        // 地面
        private List<ItemTable> floorList = new List<ItemTable>();
        // 床
        private List<ItemTable> bedList = new List<ItemTable>();
        // 桌椅
        private List<ItemTable> chairList = new List<ItemTable>();
        // 挂画
        private List<ItemTable> picture_1_List = new List<ItemTable>();
        /// <summary>
        /// Choices for the second picture slot, ids 750–799.
        /// </summary>
        private List<ItemTable> picture_2_List = new List<ItemTable>();

        #endregion
		
        /// <summary>
        /// Choices for the selected slot, copied from one of the lists above by CurrentFurniture.
        /// </summary>
        private List<ItemTable> FurnitureList = new List<ItemTable>();
        #endregion
    }
}
