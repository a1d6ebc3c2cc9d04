/*
 * Drives the weapon upgrade screen: a left list of owned equipment and, for the picked weapon, a
 * tree of upgrade nodes with a cost panel and upgrade and reset buttons. Init reads the bag to
 * build the list, and picking a weapon in PickOn loads its data and rebuilds the tree with
 * InitStrengthenList. Picking a node fills the name, description and cost text through
 * InitStrengthenCostList, which also decides whether the upgrade button is active. Upgrading or
 * resetting changes the bag and the weapon data, then rebuilds the tree and reselects the same
 * node. On desktop input, a two-level focus (list, then tree) is kept in allowEditting and stepped
 * back by Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class UIEquipStrengthen : UIFrame
	{
		/// <summary>
		/// Both are reset to true and recomputed each time InitStrengthenCostList runs, and they
		/// gate the upgrade button together with the lock, open and max-count checks.
		/// </summary>
		private bool hasAllMaterial = true;
		private bool hasGold = true;

		public GameObject strengthenObj;
		public GameObject strengthenPrefab;
		public GameObject edittingParent;
		public UILabel costLabel;
		public GameObject linkPrefab;
		public Transform linkParent;
		public UILabel nameLabel;
		public UILabel describeLabel;
		public UITexture equipIcon;
		public UIGrid btnGrid;
		public UILabelButton strengthenBtn;
		public UILabelButton resetBtn;

		UIGridScroll itemGridScroll;

		
		WeaponInfo equipData;
		EquipTable equipTable;
		/// <summary>
		/// Ids already placed in the current tree; CreateStrengthenIcon adds each node it builds,
		/// including children it builds recursively, so a child that also appears later in
		/// config.list is not built a second time as a root.
		/// </summary>
		HashSet<int> strengthenIdSet = new HashSet<int>();

		private List<ItemData> itemDatas = new List<ItemData>();
		/// <summary>
		/// Every node object of the current tree, destroyed and cleared on each rebuild;
		/// SetInteractive searches it by id to reselect a node.
		/// </summary>
		private List<UIInteractive> strengthenUIList = new List<UIInteractive>();
		private List<ItemTable> WeaponList = new List<ItemTable>();
		private Dictionary<uint, IConfig> Itemtable;

		/// <summary>
		/// Right is the picked upgrade node, whose equipStrengthen the cost and upgrade code read;
		/// Left is the picked equipment row in the list.
		/// </summary>
		private UIInteractiveStrengthenWeapon currentInteractiveRight;
		private UIInteractiveStrengthenWeapon currentInteractiveLeft;

		public override void Init(params object[] data)
		{
			frameName = EUIText.强化改装;
			frameIcon = "标题强化";

			//一级目录
			itemGridScroll = CreateGridScroll(leftGridTransArr[0]);
			// The base Init runs after the mediator is assigned, so the mediator already exists
			// when it runs.
			FTConfig.SetGoScale(rightTransArr[0]);

			//mediator
			CurMediator = new UIEquipStrengthenMediator(UIEquipStrengthenMediator.NAME, this);
			base.Init(data);

			edittingParent.SetActive(false);
			//玩家没有S94和士龄
			if (SingletonMonoBehaviour<PlayerService>.Instance.Hero == null && SingletonMonoBehaviour<PlayerService>.Instance.ShiLing == null)
				return;

			// Reached only when the player has at least one of the two characters; otherwise the
			// method returned above with no buttons wired and no equipment list built.
			strengthenBtn.RegisterMouseEvent(this, Strengthen);
			strengthenBtn.Active(false);
			resetBtn.RegisterMouseEvent(this, ResetLine);
			resetBtn.Active(false);
			resetBtn.Display(false);

			Itemtable = ConfigDataManager.GetDataDictionary<ItemTable>();
			itemDatas = GameFacade.GetBagMgr().GetALLItemList();
			// Only bag entries of equipment type are kept, each mapped to its ItemTable row by
			// item id; an id absent from the table would throw on the dictionary lookup.
			for (int i = 0; i < itemDatas.Count; i++)
			{
				if (itemDatas[i].itemType == EItemType.装备)
				{
					WeaponList.Add((ItemTable)Itemtable[itemDatas[i].itemId]);
				}
			}
			CreateEquipList();
		}


		void CreateEquipList()
		{
			itemGridScroll.Clear();

			//创建装备
			int newY = 0;
			for (int i = 0; i < WeaponList.Count; i++)
			{
				// Rows get consecutive y values counting only choosable entries, so the grid has
				// no gaps for skipped ones.
				if (WeaponList[i].choosable != 0)
				{
					string itemName = LocalizationService.GetItemName(WeaponList[i]);
					var uI = itemGridScroll.CreateInteractiveItem<UIInteractiveStrengthenWeapon>(WeaponList[i].name, itemName);
					uI.id = WeaponList[i].id;
					uI.isEquip = true;
					uI.x = 0;
					uI.y = newY;
					RegisterAllEvent(uI);
					newY += 1;
				}
			}
			InteractiveUIInit(itemGridScroll.interactiveList, true);
			itemGridScroll.ReposInteractivsScroll();
		}

		public void InitStrengthenList()
		{
			if (strengthenUIList != null)
			{
				for (int i = 0; i < strengthenUIList.Count; i++)
				{
					UnityEngine.Object.Destroy(strengthenUIList[i].gameObject);
				}
				strengthenUIList.Clear();
			}
			linkParent.DestroyChildrenImmediate();

			// Old nodes and links are destroyed first, so stale objects never mix with the new
			// tree.
			var config = equipData.GetStrengthenConfig();
			if (config != null)
			{
				strengthenIdSet.Clear();
				// This counter is passed as the x column of each root, starting at 1, while the
				// depth row of every root is 0.
				int newY = 1;
				int maxX = 0;
				// maxX counts fixedLine entries and only decides horizontal spreading in
				// CreateStrengthenIcon.
				foreach (var item in config.list)
				{
					if (item.fixedLine)
						maxX += 1;
				}
				foreach (var item in config.list)
				{
					if (!strengthenIdSet.Contains(item.id))
					{
						var pos = CreateStrengthenIcon(item, newY, 0, maxX);
						newY += 1;
						var parentPos = equipIcon.transform.position;
						CreateLink(parentPos, pos);
					}
				}
			}
			// The reset button and its X hint show only when the weapon has at least one opened
			// node.
			bool flag = equipData.strengthenOpenSet.Count > 0;
			resetBtn.Active(flag);
			resetBtn.Display(flag);
			btnGrid.Reposition();
			DisplayTipX(flag);
		}

		Vector3 CreateStrengthenIcon(EquipStrengthen item, int x, int y, int maxX)
		{
			bool open = false;
			strengthenIdSet.Add(item.id);
			string itemName = LocalizationService.GetEquipStrengthenName(item, equipData.weaponItemId);
			GameObject obj = Instantiate(strengthenPrefab);
			obj.name = itemName;
			string spriteName = "花纹未解锁";
			UIAtlas atlas = null;
			int time = equipData.GetStrengthenTime(item.id);
			//是否已锁线
			int line = equipData.strengthenLine;
			bool locked = false;
			bool tooLow = false;
			if (line != 0 && item.line != 0 && item.line != line)//0都能加
			{
				spriteName = "花纹已锁定";
				locked = true;
			}
			else if (Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero != null && Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.info.attr.Level < item.openLevel)
			{
				tooLow = true;
			}
			else
			{
				
				// A node counts as open only when it is neither locked nor above the hero's level;
				// an open node already upgraded at least once swaps to the system atlas.
				if (equipData.CheckStrengthenOpen(item.id))
				{
					open = true;
					spriteName = "花纹正常";
					if (time > 0)
					{
						atlas = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetAtlasRelative("系统");
						spriteName = "强化成功";
					}
				}
			}

			UISprite spr = obj.FindChildNodeComponent<UISprite>("icon");
			UILabel nameLabel = obj.FindChildNodeComponent<UILabel>("name");
			//等级低
			if (tooLow)
			{
				spr.gameObject.SetActive(false);
				nameLabel.gameObject.SetActive(true);
				nameLabel.text = FTHelper.BoldText("???");
			}
			else
			{
				if (atlas != null)
					spr.atlas = atlas;
				spr.spriteName = spriteName;
				spr.gameObject.SetActive(true);
				nameLabel.gameObject.SetActive(false);
			}

			//计数
			var countLabel = obj.FindChildNodeComponent<UILabel>("time");
			// The count shows only for open, upgraded nodes, as times done over the total, e.g.
			// 2/5.
			countLabel.gameObject.SetActive(open && time > 0);
			countLabel.text = time.ToString() + "/" + item.totalCount.ToString();

			int x2 = x;
			bool end = false;
			List<Vector3> childPosList = new List<Vector3>();
			// Children are built first at depth y + 1 with consecutive columns, so their world
			// positions exist before links to them are drawn; x2 ends at x plus the child count
			// minus one.
			if (item.children.Count > 0)
			{
				var config = equipData.GetStrengthenConfig();
				for (int j = 0; j < item.children.Count; j++)
				{
					var childConfig = config.GetEquipStrengthen(item.children[j]);
					var childPos = CreateStrengthenIcon(childConfig, x2, y + 1, maxX);
					childPosList.Add(childPos);
					if (j != item.children.Count - 1)
						x2 += 1;
				}
			}
			else
			{
				end = true;
			}

			//自身坐标
			float offsetX = (x + x2) * 0.5f;
			float xOffset = equipIcon.transform.localPosition.x;
			// With more than one fixed line, columns sit 200 apart around the weapon icon: offsetX
			// 1 gives -100 and offsetX 2 gives +100. Otherwise every node stays at the icon's x.
			xOffset += maxX > 1 ? -100 + (offsetX - 1) * 200 : 0;

			var interactive = obj.transform.GetOrAddComponent<UIInteractiveStrengthenWeapon>();
			interactive.id = (uint)item.id;
			interactive.isStrengthen = true;
			interactive.isUnkown = tooLow;
			interactive.isLocked = locked;
			interactive.x = Mathf.FloorToInt(offsetX);
			interactive.y = y;
			interactive.equipStrengthen = item;
			RegisterAllEvent(interactive);
			strengthenUIList.Add(interactive);

			var mTransform = obj.transform;
			mTransform.SetParent(strengthenObj.transform);
			// Rows step down 110 units per depth: depth 0 at 110, depth 1 at 0, depth 2 at -110.
			mTransform.localPosition = new Vector3(xOffset, 110 - 110 * y, 0);
			mTransform.localScale = Vector3.one;

			// Leaf nodes (no children) get their border, icon and highlight enlarged by 1.2,
			// rounded to whole pixels.
			if (end)
			{
				float strengthenOnScale = 1.2f;
				var bg = obj.FindChildNodeComponent<UISprite>("border");
				bg.width = Mathf.RoundToInt(bg.width * strengthenOnScale);
				bg.height = Mathf.RoundToInt(bg.height * strengthenOnScale);

				spr.width = Mathf.RoundToInt(spr.width * strengthenOnScale);
				spr.height = Mathf.RoundToInt(spr.height * strengthenOnScale);

				var pickOnBtn = obj.FindChildNodeComponent<UISprite>("pickOn");
				pickOnBtn.width = Mathf.RoundToInt(pickOnBtn.width * strengthenOnScale);
				pickOnBtn.height = Mathf.RoundToInt(pickOnBtn.height * strengthenOnScale);
			}
			mTransform.gameObject.SetActive(true);

			// Links to children are drawn from this node's world position after it has been
			// placed.
			var pos = mTransform.position;
			foreach (var childPos in childPosList)
			{
				CreateLink(pos, childPos);
			}
			return mTransform.position;
		}

		void CreateLink(Vector3 parentPos, Vector3 childPos)
		{
			var link = GameObject.Instantiate(linkPrefab);
			link.transform.SetParent(linkParent);
			link.transform.position = (parentPos + childPos) * 0.5f;
			var targetAngle = FTGraphic.LineToStartXAngle(childPos, parentPos);
			link.transform.localEulerAngles = new Vector3(0, 0, targetAngle);
			// The link sits at the midpoint rotated toward the child; at exactly 90 degrees its x
			// scale shrinks to 0.3.
			var localScale = targetAngle == 90 ? new Vector3(0.3f, 1, 1) : Vector3.one;
			link.transform.localScale = localScale;
			link.SetActive(true);
		}

		public void InitStrengthenCostList()
		{
			if (currentInteractiveRight == null)
				return;
			var strengthen = currentInteractiveRight.equipStrengthen;
			StringBuilder builder = new StringBuilder();
			// Reaching totalCount blocks further upgrades of this node.
			maxTime = equipData.GetStrengthenTime(strengthen.id) >= strengthen.totalCount;
			//材料消耗
			hasAllMaterial = true;
			hasGold = true;
			foreach (var item in strengthen.material)
			{
				int num = 0;
				// The first material-type bag entry with a matching id supplies the owned count;
				// with none found it stays 0, e.g. needing 3 and owning 2 marks the line in the
				// disable colour.
				for (int i = 0; i < itemDatas.Count; i++)
				{
					if (itemDatas[i].itemType == EItemType.材料)
					{
						if (itemDatas[i].itemId == item.id)
						{
							num = itemDatas[i].num;
							break;
						}
					}
				}
				if (num < item.number)
				{
					hasAllMaterial = false;
				}
				string name = LocalizationService.GetItemName((ItemTable)Itemtable[item.id]);
				Color materialColor = num >= item.number ? FTConfig.uiDesktopNormalColor : FTConfig.uiDesktopDisableColor;
				string itemStr = FTHelper.ColorText(string.Format("{0} {1}/{2}\r\n", name, num, item.number), materialColor);
				builder.Append(itemStr);
			}
			//金钱消耗
			hasGold = sceneProxy.PlayerData.goldCoin >= strengthen.gold;
			Color goldColor = hasGold ? FTConfig.uiDesktopNormalColor : FTConfig.uiDesktopDisableColor;
			string goldStr = FTHelper.ColorText(string.Format(LocalizationService.GetUIText(EUIText.金币)
				+ " {0}/{1}\r\n", sceneProxy.PlayerData.goldCoin, strengthen.gold), goldColor);
			builder.Append(goldStr);

			costLabel.text = builder.ToString();
			// Sufficiency is only computed here, so the button state reflects the bag as of the
			// last call; DoStrengthen does not recheck it.
			strengthenBtn.Active(!currentInteractiveRight.isLocked && equipData.CheckStrengthenOpen(strengthen.id)
				&& !maxTime && hasAllMaterial && hasGold);
		}

		public void Strengthen()
		{
			if (currentInteractiveRight == null)
				return;

			bool debug = false;//调试开关
			// With the debug flag false, only the open check decides whether the tip is shown
			// instead of upgrading.
			if (!equipData.CheckStrengthenOpen((int)currentInteractiveRight.id) | debug)
			{
				SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作提示), LocalizationService.GetUIText(EUIText.未开放), null, null, true);
				SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(312, 1f, false, EAudioType.音效, 0f);
				return;
			}
			DoStrengthen();
		}
		void DoStrengthen()
		{
			var strengthen = currentInteractiveRight.equipStrengthen;
			BagMgr bagMgr = GameFacade.GetBagMgr();
			//材料
			foreach (var key in strengthen.material)
			{
				// Materials and gold are taken from the bag for one upgrade of the picked node,
				// then the weapon's upgrade record is updated.
				bagMgr.DecreaseItemInBag(key.id, key.number, EItemType.材料);
			}
			//金钱
			bagMgr.DecreaseItemInBag(999, strengthen.gold, EItemType.金币);
			//更新强化记录
			equipData.UpdateStrengthenInfo(strengthen.id);
			// Upgrades that touch bullet capacity send a notification so the hero's refit state is
			// rebuilt.
			if (strengthen.attribute.BulletCapacity > 0 || strengthen.attribute.BulletCapacityRatio > 0)
			{
				Game.Get().SendNotification("CV_HERO_REFIT_INIT", null, null);

			}
			//锁线
			if (strengthen.fixedLine && equipData.strengthenLine == 0)
			{
				// The first fixedLine upgrade fixes the weapon's line; later nodes on other
				// nonzero lines then show as locked.
				equipData.strengthenLine = strengthen.line;
			}

			SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(105, 1f, false, EAudioType.音效, 0f);
			//界面
			InitStrengthenList();
			// After the tree is rebuilt, this reselects the node with the same id; the bag list is
			// reread before the cost text so the counts show the deduction.
			SetInteractive();
			itemDatas = bagMgr.GetALLItemList();
			InitStrengthenCostList();

            GameFacade.GetTrackMgr().CheckMission(EMissionCondition.强化武器, true);

            SaveService.UpdateAchievement(EAchievement.第一次强化);
            if (equipData.IsFullStrengthen())
            {
                SaveService.UpdateAchievement(EAchievement.第一次把武器强化到顶级);
            }
            if (sceneProxy.CheckAllWeaponFullStrengthen())
            {
                SaveService.UpdateAchievement(EAchievement.所有武器强化到顶级);
            }
        }
		public void ResetLine()
		{
				SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作提示), LocalizationService.GetUIText(EUIText.是否重置强化路线),
				delegate ()
				{
					// The refund is each upgraded node's materials times its upgrade count, e.g. 3
					// per upgrade done twice returns 6; gold is not added to it.
					List<ItemData> itemListReturn = new List<ItemData>();
					var config = equipData.GetStrengthenConfig();
					var StrengthenInfo = equipData.strengthenInfo;
					foreach (var item in config.list)
					{
						if (StrengthenInfo.ContainsKey(item.id))
						{
							int num = StrengthenInfo[item.id];
							foreach (var key in item.material)
							{
								itemListReturn.Add(new ItemData(key.id, key.number * num, EItemType.材料));
							}
						}
					}
					// The weapon data is reset at once, but the refunded items are added to the
					// bag only in the callback after the item dialog.
					int weaponLevel = FTConfig.GetWeaponCapacity(equipTable.ownerId, equipData.weaponItemId);
					equipData.ResetInfo(weaponLevel);
					SingletonMonoBehaviour<UIService>.Instance.ShowGlobalItem(itemListReturn, LocalizationService.GetUIText(EUIText.获得物品), delegate ()
					{
						BagMgr bagMgr = GameFacade.GetBagMgr();
						bagMgr.IncreaseItemsInBag(itemListReturn);
						itemDatas = bagMgr.GetALLItemList();
						InitStrengthenList();
						SetInteractive();
						Game.Get().SendNotification("CV_HERO_REFIT_INIT", null, null);
					});
				},
				delegate ()
				{
				}, true);
		}

		public override void PickOn(GameObject obj)
		{
			var item = obj.GetComponent<UIInteractiveStrengthenWeapon>();
			if (item != null)
			{
				base.PickOn(obj);
				if (item.isEquip)
				{
					// Picking a weapon clears the picked node, loads or creates that weapon's
					// data, rebuilds its tree and empties the detail texts.
					currentInteractiveRight = null;
					currentInteractiveLeft = item;
					uint weaponId = item.id;
					equipTable = TableService.GetEquipTable(weaponId);
					equipData = sceneProxy.WeaponData.GetInfo(equipTable.ownerId, weaponId);
					if (equipData == null)
					{
						equipData = sceneProxy.InitWeaponInfo(equipTable.ownerId, weaponId);
					}
					InitStrengthenList();
					FTConfig.SetItemTexture(equipIcon, weaponId);
					//描述
					nameLabel.text = "";
					describeLabel.text = "";
					costLabel.text = "";
					edittingParent.SetActive(false);
					itemGridScroll.Scroll(item);
				}
				else
				{
					// An upgrade node is shown picked by scaling to 1.2 and showing its highlight;
					// EndPickOn undoes both.
					obj.transform.localScale = Vector3.one * 1.2f;
					obj.FindChildNode("pickOn").gameObject.SetActive(true);
					currentInteractiveRight = item;
					if (item.isStrengthen && !item.isUnkown)
					{
						nameLabel.text = LocalizationService.GetEquipStrengthenName(item.equipStrengthen, equipData.weaponItemId);
						describeLabel.text = LocalizationService.GetEquipStrengthenDescribe(item.equipStrengthen, equipData.weaponItemId);
						InitStrengthenCostList();
						edittingParent.SetActive(true);
					}
					else
					{
						// Unknown nodes (hero level too low) and other non-upgrade entries show no
						// name, description or cost.
						nameLabel.text = "";
						describeLabel.text = "";
						costLabel.text = "";
					}
				}
			}
		}

		public override void EndPickOn(GameObject obj)
		{
			var item = obj.GetComponent<UIInteractiveStrengthenWeapon>();
			if (item != null)
			{
				base.EndPickOn(obj);
				if (item.isEquip)
					return;
				// Equipment rows returned above, so only upgrade nodes are restored here.
				obj.transform.localScale = Vector3.one;
				obj.FindChildNode("pickOn").gameObject.SetActive(false);
			}
		}

		public override void FocusLabel(GameObject obj, bool isFocus, bool pickOn)
		{
			var item = obj.GetComponent<UIInteractiveStrengthenWeapon>();
			// Upgrade nodes use their own highlight, so the base label focus is skipped for them.
			if (item != null && item.isStrengthen)
				return;
			base.FocusLabel(obj, isFocus, pickOn);
		}

		public override void UIHoverOver(GameObject obj)
		{
			var interactive = obj.GetComponent<UIInteractive>();
			// Focus changes for upgrade nodes and other rows, but not for the equipment row that
			// is currently picked.
			if (interactive == null || ((UIInteractiveStrengthenWeapon)interactive).isStrengthen || currentInteractiveLeft != interactive)
			{
				UIFocus(obj, true);
			}
		}

		public override void UIHoverOut(GameObject obj)
		{
			var interactive = obj.GetComponent<UIInteractive>();
			if (interactive == null || ((UIInteractiveStrengthenWeapon)interactive).isStrengthen || currentInteractiveLeft != interactive)
			{
				UIFocus(obj, false);
			}
		}

		public override void HandleUIInteractive(UIInteractive uiInteractive)
		{
			if (uiInteractive != null && uiInteractive.gameObject.activeSelf && uiInteractive.enabled)
			{
				if (nowUIInteractive != null)
				{
					if (uiInteractive == nowUIInteractive)
						return;
					//选中左侧大类，退选上一个左侧小类
					var inter = (UIInteractiveStrengthenWeapon)uiInteractive;
					// Moving to another equipment row releases the previously picked row.
					if (inter.isEquip && currentInteractiveLeft != null && currentInteractiveLeft != inter)
					{
						currentInteractiveLeft.EndPitchOn();
					}
					// Moving between upgrade nodes releases the previous node; coming from an
					// equipment row keeps that row picked.
					if (inter.isStrengthen && !((UIInteractiveStrengthenWeapon)nowUIInteractive).isEquip)
					{
						nowUIInteractive.EndPitchOn();
					}
				}
				SetNowUIInteractive(uiInteractive);
			}
		}

		public void Update()
		{
			if (FTConfig.MobileMode)
				return;
			InputKey();
			if (InputService.CheckUIOK())
			{
				// The first confirm moves focus into the tree; later confirms press the upgrade
				// button.
				if (!allowEditting)//切换到界面
				{
					SetInteractive();
					allowEditting = true;
				}
				else //进行强化
				{
					strengthenBtn.Click();
				}
			}
			// The reset shortcut works only while focus is in the tree.
			if (InputService.CheckUIHandleXDown() && allowEditting)
			{
				resetBtn.Click();
			}
			// Cancel goes through Close, which first steps back from the tree to the list.
			if (InputService.CheckUICancel())
			{
				Close();
			}
		}

		void SetInteractive()
		{
			UIInteractive interactive = null;
			// Matching by id finds the rebuilt node that stands for the one picked before the
			// rebuild; with no match, focus starts on the tree's default node.
			if (currentInteractiveRight != null && strengthenUIList.Count > 0)
			{
				foreach (var item in strengthenUIList)
				{
					if (item.id == currentInteractiveRight.id)
					{
						interactive = item;
						break;
					}
				}
			}
			nowUIInteractive = null;
			if (interactive == null)
			{
				InteractiveUIInit(strengthenUIList, true);
			}
			else
			{
				InteractiveUIInit(strengthenUIList, false);
				SetNowUIInteractive(interactive);
			}
		}

		bool allowEditting = false;
		bool maxTime = false;
		public override void Close(GameObject go = null)
		{
			// With a handheld controller active and focus in the tree, closing returns focus to
			// the picked equipment row, or the list default, instead of closing the frame.
			if (allowEditting && FTConfig.handlerActive)
			{
				if (currentInteractiveLeft == null)
				{
					InteractiveUIInit(itemGridScroll.interactiveList, true);
				}
				else
				{
					InteractiveUIInit(itemGridScroll.interactiveList, false);
					SetNowUIInteractive(currentInteractiveLeft, false);
				}
				allowEditting = false;
			}
			else
			{
				base.Close(go);
			}
		}

		private void DisplayTipX(bool flag)
		{
			// The X hint marks the reset shortcut and is shown only when a reset is possible.
			adapterTip.gameObject.FindChildNode("X").gameObject.SetActive(flag);
			adapterTip.Refresh();
		}

		protected override void InitTip()
		{
			base.InitTip();
			DisplayTipX(false);
		}

		protected override void InitHandheld()
		{
			base.InitHandheld();
			// The same boundary of 600 is given to the panel and to the list so both agree.
			int fixBoundary = 600;
			//修正visible
			(frameMono as UIFrameHandheld).SetPanel(fixBoundary);
			//源接物品列表
			itemGridScroll.InitItemDefault(fixBoundary);
		}

		protected override void InitDesktop()
		{
			base.InitDesktop();
			//源接物品列表
			itemGridScroll.InitItemDefault(360);
			UIFrameDesktop desktop = frameMono as UIFrameDesktop;
			// The desktop list frame is 400 by 600 and carries the frame title and icon.
			UIListFrame fLeft = desktop.CreateListFrame(leftGridTransArr[0], 400, 600, this, itemGridScroll.scrollView, itemGridScroll.scrollBar, false);
			desktop.SetListTitle(fLeft, frameName, frameIcon);

			// On Steam Deck the left list and right panel are pushed apart by the same scaled
			// offset.
			if (FTConfig.isSteamDeck)
            {
                float xDelta = FTConfig.GetScaleOffsetX(600f);

                //left
                leftGridTransArr[0].localPosition += new Vector3(-xDelta, 0, 0);
                //right
                rightTransArr[0].localPosition += new Vector3(xDelta, 0, 0);
            }
		}
	}
}
