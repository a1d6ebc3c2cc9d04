/*
 * Runs the skill-tree section of a UIRole screen for the current role. It has two fixed skill
 * slots and a "ke" row, followed by rows of tree nodes built from ShiLingTreeTable and grouped by
 * level. Init must be called once before anything else: it caches labels, creates the description
 * panel, loads the ke, skill and attribute tables into dictionaries keyed by id, and registers the
 * buttons. Open calls InitInfo, which rebuilds every node from the role's SkillInfo. PickOn and
 * EndPickOn keep track of the selected node by object and by id, so the rebuild after a strengthen
 * or a reset can select the same node again. HandleStrengthen and ResetSkillPoint change the
 * SkillInfo, then refresh the parent, broadcast a notification and rebuild.
 */
using System;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 属性界面-检视遍历
    /// </summary>
    [Serializable]
    public class UIShiLingSetting
    {
        public GameObject panel;

        #region 技能
        public Transform skillList;
        public UIGrid levelGrid;

        /*仅做模板*/
        public GameObject levelTemplate;
        public GameObject skillTemplate;
        public GameObject pointTemplate;
        /// <summary>
        /// The auto, active and ke nodes are not cloned. They are reused in place on every rebuild,
        /// and each gets its UIInteractiveSkill through GetOrAddComponent.
        /// </summary>
        public GameObject skillAuto;
        public GameObject skillActive;
        public GameObject skillKe;
        #endregion
        
        public Transform describeParent;
        public UISprite styleSprite;

        /*强化*/
        public UILabelButton strengthenBtn;
        public UIFTButton resetBtn;

        #region 缓存
        public UIDescribe skillDescribe { get; set; }
        /// <summary>
        /// Holds the flag from the last ShowDescribe call.
        /// </summary>
        public bool IsDescribeOpen;

        UIRole parentUI;
        private UILabel skillAutoLabel;
        private UILabel skillActiveLabel;
        private UILabel skillKeLabel;

        /// <summary>
        /// The navigation list passed to parentUI.InteractiveUIInit. It is cleared and refilled on
        /// every InitInfo call.
        /// </summary>
        private List<UIInteractive> skillInteractives = new List<UIInteractive>();

        SkillInfo skillInfo;

        UIInteractiveSkill selectedItem = null;
        /// <summary>
        /// The id outlives a rebuild, while the tree node object it pointed to is destroyed.
        /// InitInfo matches the id against the new nodes to restore selectedItem.
        /// </summary>
        uint selectedItemId = 0;

        /// <summary>
        /// Holds one instantiated row per tree level, keyed by level.
        /// </summary>
        private Dictionary<uint, GameObject> levelGoDic = new Dictionary<uint, GameObject>();
        private Dictionary<uint, ShiLingKeTable> keTableDic = new Dictionary<uint, ShiLingKeTable>();
        private Dictionary<uint, ShiLingSkillTable> skillTableDic = new Dictionary<uint, ShiLingSkillTable>();
        private Dictionary<uint, ShiLingAttributeTable> attributeTableDic = new Dictionary<uint, ShiLingAttributeTable>();
        /// <summary>
        /// Holds only the tree entries shown for the current player. HandleStrengthen reads its
        /// point cost and level from here.
        /// </summary>
        private Dictionary<uint, ShiLingTreeTable> treeTableDic = new Dictionary<uint, ShiLingTreeTable>();

        /// <summary>
        /// For each level, holds three slot objects, indexed by the table slot minus one.
        /// </summary>
        private Dictionary<uint, GameObject[]> skillGoDic = new Dictionary<uint, GameObject[]>();
        private List<ShiLingTreeTable> treeTableList = new List<ShiLingTreeTable>();
        #endregion
        
        public void Init(UIRole parentUI)
        {
            this.parentUI = parentUI;

            // Each fixed node's text label is its child named "name".
            this.skillAutoLabel = FTHelper.FindChildNodeComponent<UILabel>(this.skillAuto, "name");
            this.skillActiveLabel = FTHelper.FindChildNodeComponent<UILabel>(this.skillActive, "name");
            this.skillKeLabel = FTHelper.FindChildNodeComponent<UILabel>(this.skillKe, "name");
            // Outside handheld mode, the three labels are forced to white.
            if (!FTConfig.HandheldMode)
            {
                this.skillAutoLabel.color = Color.white;
                this.skillActiveLabel.color = Color.white;
                this.skillKeLabel.color = Color.white;
            }
            
            // The top offset is 460 by default, 410 in handheld mode, and 360 on Steam Deck.
            // Handheld mode is checked first, so it wins when both are true.
            int topOffset = 460;
            if (FTConfig.HandheldMode)
            {
                topOffset = 410;
            }
            else if (FTConfig.isSteamDeck)
            {
                topOffset = 360;
            }
            skillDescribe = parentUI.CreateDescribe(describeParent, 1903, 600,  topOffset,100, true, false, EDescribeBgStyle.角);
            skillDescribe.SetButton(strengthenBtn.transform);
            skillDescribe.AddBgAlpha();
            // Hiding the description here also shows the radar again, through ShowDescribe.
            ShowDescribe(false);
            
            this.parentUI.InitAdapterTip(panel, parentUI._UIName.ToString());

            // Dictionary.Add throws on a duplicate id. These dictionaries are never cleared, so a
            // second Init call would throw on its first Add.
            foreach (ShiLingKeTable item in ConfigDataManager.GetDataDictionary<ShiLingKeTable>().Values)
            {
                keTableDic.Add(item.id, item);
            }
            foreach (ShiLingSkillTable item in ConfigDataManager.GetDataDictionary<ShiLingSkillTable>().Values)
            {
                skillTableDic.Add(item.id, item);
            }
            foreach (ShiLingAttributeTable item in ConfigDataManager.GetDataDictionary<ShiLingAttributeTable>().Values)
            {
                attributeTableDic.Add(item.id, item);
            }

            strengthenBtn.RegisterMouseEvent(parentUI, HandleStrengthen);
            resetBtn.RegisterMouseEvent(parentUI, HandleReset);

            // The panel stays hidden until Open is called.
            panel.SetActive(false);
        }
        
        public void Open()
        {
            ShowDescribe(false);
            parentUI.DisplayTopInfo(false);
            panel.SetActive(true);
                
            InitInfo();
            
            if (FTConfig.handlerActive)
            {
                // With handlerActive, the reset button is shrunk to zero scale. The Display call
                // below still runs on it.
                resetBtn.transform.localScale = Vector3.zero;
            }
            // The reset button is offered only when totalPoint is positive, which is the same
            // condition HandleReset and ResetSkillPoint check.
            resetBtn.Display(skillInfo.totalPoint > 0);
        }
        
        public void Close()
        {
            // Clearing the selection here means the next Open starts without a preselected node.
            selectedItem = null;
            selectedItemId = 0;
            
            panel.SetActive(false);
            ShowDescribe(false);
            parentUI.DisplayTopInfo(true);
        }

        #region 技能点
        private void InitInfo()
        {
            // Rebuilds from scratch. Tree rows are destroyed immediately and every cache is
            // cleared, so the Add calls below cannot hit ids left over from the previous build.
            skillInfo = parentUI.nowRoleInfo.skill;
            
            FTHelper.DestroyChildrenImmediate(levelGrid.transform);
            skillInteractives.Clear();
            treeTableList.Clear();
            treeTableDic.Clear();
            levelGoDic.Clear();
            skillGoDic.Clear();

            // x and y are navigation coordinates. The auto, active and ke entries fill column 1 in
            // rows 0 to 2, and the tree nodes start at column 2.
            int x = 1;
            int y = 0;
            // The point color depends on whether the current player is 浮叶.
            Color checkedColor = parentUI.nowPlayerId == EPlayerId.浮叶 ? 
                new Color(171 / 255f, 226 / 255f, 179 / 255f, 1.0f) : 
                new Color(240 / 255f, 91 / 255f, 127 / 255f, 1.0f);

            /*Style*/
            this.styleSprite.spriteName = skillInfo.skillStyle + "字样";
                
            /*Value*/
            var name = skillInfo.GetSkillName();
            // Element 0 of the name array is used for the auto skill and element 1 for the active
            // skill. The same strings are used as sprite names, object names and icon names.
            var autoSpriteName = name[0];
            var activeSpriteName = name[1];
            this.skillAuto.GetComponent<UISprite>().spriteName = autoSpriteName;
            this.skillActive.GetComponent<UISprite>().spriteName = activeSpriteName;
            this.skillAutoLabel.text = LocalizationService.GetSkillName((int)skillInfo.normalSkill);
            this.skillActiveLabel.text = LocalizationService.GetSkillName((int)skillInfo.specialSkill);
            
            var autoWrap = FTHelper.FindChildNodeComponent<UIGrid>(skillAuto, "pointGrid");
            int autoStrengthenCount = skillInfo.GetSkillLevel(skillInfo.normalSkill);
            // The indexer throws KeyNotFoundException if the skill id has no ShiLingSkillTable
            // row.
            int autoMaxCount = (int)skillTableDic[(uint)skillInfo.normalSkill].maxCount;
            SetStrengthenCount(autoStrengthenCount, autoMaxCount, checkedColor, autoWrap);
            var autoSkillInteractive = this.skillAuto.transform.GetOrAddComponent<UIInteractiveSkill>();
            autoSkillInteractive.id = (uint)skillInfo.normalSkill;
            autoSkillInteractive.x = x;
            autoSkillInteractive.y = y;
            autoSkillInteractive.skill = skillInfo.normalSkill;

            autoSkillInteractive.iconName = autoSpriteName;
            autoSkillInteractive.strengthenCount = autoStrengthenCount;
            this.skillAuto.name = autoSpriteName;
            parentUI.RegisterAllEvent(autoSkillInteractive);
            skillInteractives.Add(autoSkillInteractive);
            y++;
            
            var activeWrap = FTHelper.FindChildNodeComponent<UIGrid>(skillActive, "pointGrid");
            int activeStrengthenCount = skillInfo.GetSkillLevel(skillInfo.specialSkill);
            int activeMaxCount = (int)skillTableDic[(uint)skillInfo.specialSkill].maxCount;
            SetStrengthenCount(activeStrengthenCount, activeMaxCount, checkedColor, activeWrap);
            var activeSkillInteractive = this.skillActive.transform.GetOrAddComponent<UIInteractiveSkill>();
            activeSkillInteractive.id = (uint)skillInfo.specialSkill;
            activeSkillInteractive.x = x;
            activeSkillInteractive.y = y;
            activeSkillInteractive.skill = skillInfo.specialSkill;

            activeSkillInteractive.iconName = activeSpriteName;
            activeSkillInteractive.strengthenCount = activeStrengthenCount;
            this.skillActive.name = activeSpriteName;
            parentUI.RegisterAllEvent(activeSkillInteractive);
            skillInteractives.Add(activeSkillInteractive);
            y++;
            
            // The ke row uses its own color. Its level comes from PlayerData.keLevel, and its
            // maximum is the number of ke table rows.
            checkedColor = new Color(187 / 255f, 158 / 255f, 254 / 255f, 1.0f);
            var keWrap = FTHelper.FindChildNodeComponent<UIGrid>(skillKe, "pointGrid");
            int keStrengthenCount = parentUI.sceneProxy.PlayerData.keLevel;
            int keMaxCount = this.keTableDic.Count;
            SetStrengthenCount(keStrengthenCount, keMaxCount, checkedColor, keWrap);
            var keInteractive = this.skillKe.transform.GetOrAddComponent<UIInteractiveSkill>();
            // Id 999 marks the ke entry. PickOn checks this id to hide the strengthen button and
            // to build the ke description.
            keInteractive.id = 999;
            keInteractive.x = x;
            keInteractive.y = y;
            keInteractive.strengthenCount = keStrengthenCount;
            parentUI.RegisterAllEvent(keInteractive);
            skillInteractives.Add(keInteractive);
            x++;

            /*额外添加技能树*/
            int scaleX = x;
            y = 0;
            foreach (ShiLingTreeTable item in ConfigDataManager.GetDataDictionary<ShiLingTreeTable>().Values)
            {
                // A tree entry is kept only when open is 1, it belongs to the current player, and
                // its id is not an active skill.
                if (item.open == 1 && item.playerId == (uint)parentUI.nowPlayerId && !FTHelper.IsActiveSkill((ERoleState)item.id))
                {
                    treeTableList.Add(item);
                }
            }

            // Sorts by level, then by slot within a level, so each row is filled left to right
            // before the next one starts.
            treeTableList.Sort((a, b) =>
            {
                var compare = a.level.CompareTo(b.level);
                if (compare == 0)
                {
                    return a.slot.CompareTo(b.slot);
                }
                return compare;
            });
            
            // Whenever the level changes, y moves down one row and x returns to scaleX. For
            // example, entries at levels 1, 1, 2 land at (2,0), (3,0) and (2,1). If the first
            // level is not 1, the first row already starts at y 1.
            uint minLevel = 1;
            foreach (var item in treeTableList)
            {
                if (item.level != minLevel)
                {
                    y += 1;
                    x = scaleX;
                    minLevel = item.level;
                }
                // Throws if two tree rows share an id.
                treeTableDic.Add(item.id, item);
                GameObject levelGo = null;
                if (!levelGoDic.ContainsKey(minLevel))
                {
                    levelGo = GameObject.Instantiate(levelTemplate);
                    levelGo.name = minLevel.ToString();
                    levelGo.SetActive(true);
                    levelGo.transform.SetParent(levelGrid.transform);
                    levelGo.transform.localScale = Vector3.one;
                    levelGo.transform.localPosition = Vector3.zero;

                    var levelNum = FTHelper.FindChildNodeComponent<UILabel>(levelGo, "levelNum");
                    levelNum.text = "Lv " + minLevel.ToString();
                    
                    var skillGrid = FTHelper.FindChildNode(levelGo, "skillGrid");
                    // Each level row always gets exactly three slot objects. This method never
                    // activates a slot that has no matching table entry.
                    var nodeTemplates = new GameObject[3];
                    for (int i = 0; i < nodeTemplates.Length; i++)
                    {
                        nodeTemplates[i] = GameObject.Instantiate(skillTemplate);
                        nodeTemplates[i].transform.SetParent(skillGrid);
                        nodeTemplates[i].transform.localScale = Vector3.one;
                        nodeTemplates[i].transform.localPosition = Vector3.zero;
                    }
                    skillGoDic.Add(minLevel, nodeTemplates);
                    levelGoDic.Add(minLevel, levelGo);
                    this.levelGrid.Reposition();
                }
                else
                {
                    levelGo = levelGoDic[minLevel];
                }
                // The slot is used as a one-based index, so any slot outside 1 to 3 fails the
                // array access.
                var nodeGo = skillGoDic[minLevel][item.slot - 1];
                nodeGo.SetActive(true);
                
                var nodeGrid = FTHelper.FindChildNodeComponent<UIGrid>(levelGo, "skillGrid");
                nodeGrid.Reposition();
                
                var skillNode = nodeGo.transform.GetOrAddComponent<UIInteractiveSkill>();
                skillNode.id = item.id;
                skillNode.x = x;
                skillNode.y = y;
                skillNode.level = (int)minLevel;

                // For 红莲, checkLevel is true except in slot 3. For 浮叶, it is true on level 2 and
                // otherwise except in slot 3. For any other player it stays false. The value is
                // passed to GetLevelItem and AddStrengthen.
                bool checkLevel = false;
                switch (parentUI.nowPlayerId)
                {
                    case EPlayerId.红莲:
                        checkLevel = item.slot != 3;
                        break;
                    case EPlayerId.浮叶:
                        if (skillNode.level == 2)
                        {
                            checkLevel = true;
                        }
                        else
                        {
                            checkLevel = item.slot != 3;
                        }
                        break;
                }
                skillNode.checkLevel = checkLevel;

                // A nodeType of 1 makes the node a skill and 2 makes it an attribute. Any other
                // type sets neither, so InitSkillNode gives it a null icon and no frame.
                if (item.nodeType == 1)
                {
                    skillNode.skill = (ERoleState)item.id;
                    nodeGo.name = GetSkillName(skillNode.skill);
                }
                else if (item.nodeType == 2)
                {
                    skillNode.attribute = (EShiLingAttribute)item.id;
                    nodeGo.name = skillNode.attribute.ToString();
                }
                
                // The node counts as unlocked once the role's level is at least the row level. For
                // example, level 3 unlocks rows 1 to 3.
                skillNode.unlocked = parentUI.nowRoleInfo.attr.Level >= minLevel;

                InitSkillNode(skillNode);
                // This restores the selection to the newly built node that has the same id as
                // before the rebuild.
                if (selectedItemId == skillNode.id)
                {
                    this.selectedItem = skillNode;
                }
                
                this.parentUI.RegisterAllEvent(skillNode);
                skillInteractives.Add(skillNode);
                x++;
            }

            // The current interactive is cleared first. With a selection, the list is initialised
            // with false and the saved node is then made current; otherwise the default
            // initialisation is used.
            parentUI.nowUIInteractive = null;
            if (selectedItem != null)
            {
                parentUI.InteractiveUIInit(skillInteractives, false);
                parentUI.SetNowUIInteractive(selectedItem, false);
            }
            else
            {
                parentUI.InteractiveUIInit(skillInteractives);
            }
        }
        
        private void InitSkillNode(UIInteractiveSkill skillInteractive)
        {
            string spriteIcon = null;
            string spriteState = null;
            string spriteFrame = null;
            string spritePickOn = null;
            SkillStrengthen skillStrengthen = null;
            int maxCount = 0;

            
            // curLock is the item already chosen on this level. otherLock is true only when a
            // different node holds it; for example, curLock 0 or curLock equal to this node's id
            // gives false.
            int curLock = skillInfo.GetLevelItem(skillInteractive.level, skillInteractive.checkLevel);
            bool otherLock = curLock > 0 && curLock != skillInteractive.id;

            // A skill that is already open gets its strengthen record. An unlocked skill blocked
            // by another choice gets a 不可选 state sprite, and a skill that is not unlocked gets a
            // 未解锁 sprite. Active skills use the diamond-suffixed sprites and the others use the
            // round ones.
            if (skillInteractive.skill != ERoleState.None)
            {
                ERoleState skill = skillInteractive.skill;
                bool activeSkill = FTHelper.IsActiveSkill(skill);
                
                spriteIcon = GetSkillName(skillInteractive.skill);
                maxCount = (int)skillTableDic[(uint)skill].maxCount;
                bool isSkillOpen = skillInfo.CheckSkillOpen(skill);
                if (isSkillOpen)
                {
                    skillStrengthen = skillInfo.GetStrengthen((int)skillInteractive.skill);
                }
                else if (skillInteractive.unlocked)
                {
                    if (otherLock)
                    {
                        if (activeSkill)
                        {
                            spriteState = "不可选_菱形";
                        }
                        else
                        {
                            spriteState = "不可选_圆形";
                        }
                    }
                }
                else
                {
                    if (activeSkill)
                    {
                        spriteState = "未解锁_菱形";
                    }
                    else
                    {
                        spriteState = "未解锁_圆形";
                    }
                }
                // A node counts as available only when its skill is already open.
                skillInteractive.available = isSkillOpen;

                if (!activeSkill)
                {
                    spriteFrame = "圆形框";
                    spritePickOn = "选中_圆形";
                }
                else
                {
                    spriteFrame = "菱形框";
                    spritePickOn = "选中_菱形";
                }
            }
            else if (skillInteractive.attribute != EShiLingAttribute.None)
            {
                spriteIcon = skillInteractive.attribute.ToString();
                
                // Attribute nodes always use the square frame and square state sprites.
                maxCount = (int)attributeTableDic[(uint)skillInteractive.attribute].maxCount;

                spriteFrame = "方形框";
                spritePickOn = "选中_方形";
                
                bool isAttributeOpen = skillInfo.CheckAttributeOpen(skillInteractive.attribute);
                if (isAttributeOpen)
                {
                    skillStrengthen = skillInfo.GetStrengthen((int)skillInteractive.attribute);
                }
                else if (skillInteractive.unlocked)
                {
                    if (otherLock)
                    {
                        spriteState = "不可选_方形";
                    }
                }
                else
                {
                    spriteState = "未解锁_方形";
                }
                skillInteractive.available = isAttributeOpen;
            }

            // The strength points are drawn only for unlocked nodes that no other choice on the
            // level is blocking.
            if (skillInteractive.unlocked && !otherLock)
            {
                var pointGrid = FTHelper.FindChildNodeComponent<UIGrid>(skillInteractive.gameObject, "pointGrid");
                pointGrid.gameObject.SetActive(true);
                int count = skillStrengthen == null ? 0 :  skillStrengthen.equipTime;
                SetStrengthenCount(count, maxCount, Color.white, pointGrid);
            }

            // A node is strengthenable when it is open and below its maximum, or when it is
            // unlocked but not yet open. For example, equipTime 2 with a maximum of 3 qualifies.
            // otherLock then overrides everything to false.
            if (skillStrengthen != null)
            {
                if (skillStrengthen.equipTime < maxCount)
                {
                    skillInteractive.strengthenable = true;
                }
            }
            else if (skillInteractive.unlocked)
            {
                skillInteractive.strengthenable = true;
            }

            if (otherLock)
            {
                skillInteractive.strengthenable = false;
            }

            var icon = FTHelper.FindChildNodeComponent<UISprite>(skillInteractive.gameObject, "icon");
            icon.gameObject.SetActive(true);
            icon.spriteName = spriteIcon;
            skillInteractive.iconName = spriteIcon;

            var box = FTHelper.FindChildNodeComponent<UISprite>(skillInteractive.gameObject, "box");
            box.gameObject.SetActive(true);
            box.spriteName = spriteFrame;
            
            // 解锁图标
            if (!string.IsNullOrEmpty(spriteState))
            {
                var state = FTHelper.FindChildNodeComponent<UISprite>(skillInteractive.gameObject, "state");
                state.spriteName = spriteState;
                state.gameObject.SetActive(true);
            }
            
            // Only the sprite is assigned here; PickOn turns the object on.
            if (spritePickOn != null)
            {
                var pickOn = FTHelper.FindChildNodeComponent<UISprite>(skillInteractive.gameObject, "pickOn");
                pickOn.spriteName = spritePickOn;
            }
        }

        /// <summary>
        /// Destroys the existing points, creates maxCount new ones, and tints the first
        /// strengthenCount of them. For example, a count of 2 with a maximum of 5 fills two points
        /// and leaves three empty; a count above the maximum fills them all.
        /// </summary>
        private void SetStrengthenCount(int strengthenCount, int maxCount, Color color, UIGrid pointGrid)
        {
            FTHelper.DestroyChildrenImmediate(pointGrid.transform);
            for (int i = 0; i < maxCount; i++)
            {
                var point = GameObject.Instantiate(pointTemplate);
                point.transform.SetParent(pointGrid.transform);
                point.SetActive(true);
                point.transform.localScale = Vector3.one;
                point.transform.localPosition = Vector3.zero;
                
                if (i < strengthenCount)
                {
                    var spritePoint = FTHelper.FindChildNodeComponent<UISprite>(point, "point");
                    spritePoint.color = color;
                    spritePoint.gameObject.SetActive(true);
                }
            }
            pointGrid.Reposition();
        }
        
        /// <summary>
        /// Casts the state to the current player's own enum so its name can serve as a sprite name.
        /// Any other player gets an empty string.
        /// </summary>
        private string GetSkillName(ERoleState skillState)
        {
            switch (parentUI.nowPlayerId)
            {
                case EPlayerId.红莲:
                    return ((RoleStateHongLian)skillState).ToString();
                case EPlayerId.浮叶:
                    return ((RoleStateFuYe)skillState).ToString();
                default:
                    return "";
            }
        }

        public void HandleStrengthen()
        {
            // Nothing happens without a selection.
            if (selectedItem != null)
            {
                uint curId = 0;
                int needPoint = 0;
                uint maxCount = 0;
                ShiLingSkillTable skillTable = null;
                ShiLingAttributeTable attributeTable = null;
                ShiLingTreeTable treeTable = null;
                // If the selection is neither a skill nor an attribute, curId and maxCount both
                // stay 0.
                if (selectedItem.skill != ERoleState.None)
                {
                    curId = (uint)selectedItem.skill;
                    skillTable = skillTableDic[curId];
                    maxCount = skillTable.maxCount;
                }
                else if (selectedItem.attribute != EShiLingAttribute.None)
                {
                    curId = (uint)selectedItem.attribute;
                    attributeTable = attributeTableDic[curId];
                    maxCount = attributeTable.maxCount;
                }

                // 上限检查
                var skillStrengthen = skillInfo.GetStrengthen((int)curId);
                if (skillStrengthen != null && skillStrengthen.equipTime >= maxCount)
                {
                    return;
                }

                // The indexer throws for an id that is not in the current player's tree.
                treeTable = treeTableDic[curId];
                // A level-0 row shows the 未开放 tip and spends no points.
                if (treeTable.level == 0)
                {
                    SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作提示),
                        LocalizationService.GetUIText(EUIText.未开放));
                    return;
                }

                needPoint = (int)treeTable.pointConsume;
                // 消耗检查
                if (this.skillInfo.leftPoint < needPoint)
                {
                    SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作提示),
                        LocalizationService.GetUIText(EUIString.技能点不足X, needPoint));
                    SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(312);
                    return;
                }

                // 强化
                this.skillInfo.leftPoint -= needPoint;

                ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                // 升级
                if (selectedItem.skill != ERoleState.None)
                {
                    this.skillInfo.AddStrengthen((int)selectedItem.skill, skillTable.gain1, skillTable.gain2, selectedItem.level, selectedItem.checkLevel);
                    // The live ShiLing is refreshed only when it belongs to the player being
                    // edited.
                    if (shiLing.playerId == parentUI.nowPlayerId)
                    {
                        shiLing.InitSkill();
                    }
                }
                else if (selectedItem.attribute != EShiLingAttribute.None)
                {
                    this.skillInfo.AddStrengthen((int)selectedItem.attribute, attributeTable.gain1, attributeTable.gain2, selectedItem.level, selectedItem.checkLevel);
                    if (shiLing.playerId == parentUI.nowPlayerId)
                    {
                        if (selectedItem.attribute == EShiLingAttribute.内丹)
                        {
                            shiLing.UpdateGasSetting();
                        }
                        else if (selectedItem.attribute == EShiLingAttribute.浮游刃升级)
                        {
                            ((FuYe)shiLing).UpdateSkillStrengthen();
                        }
                    }
                }

                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(313);
                // The order is: update the point display, broadcast the refresh, rebuild this
                // panel, then recompute the attributes.
                parentUI.RefreshSkillPoint(parentUI.nowKindInteractive);
                Game.Get().SendNotification("CV_SKILL_REFRESH_ALL");
                
                InitInfo();
                parentUI.UpdateAttribute(parentUI.nowPlayerId);
                
                /*检查*/
                if (maxCount > 1 && this.skillInfo.GetStrengthen((int)curId).equipTime >= maxCount)
                {
                    SaveService.UpdateAchievement(EAchievement.托莉满级一项能力);
                }
            }
        }

        /// <summary>
        /// Runs as the confirm callback of HandleReset. If totalPoint is not positive, it only
        /// plays clip 312.
        /// </summary>
        private void ResetSkillPoint()
        {
            if (skillInfo.totalPoint > 0)
            {
                this.skillInfo.ResetSkill();
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(313);
                
                parentUI.RefreshSkillPoint(parentUI.nowKindInteractive);
                Game.Get().SendNotification("CV_SKILL_REFRESH_ALL");
                
                InitInfo();
                parentUI.UpdateAttribute(parentUI.nowPlayerId);
                return;
            }
            
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(312);
        }

        public void HandleReset()
        {
            if (skillInfo.totalPoint > 0)
            {
                // No dialog appears when totalPoint is not positive. The cancel action does
                // nothing.
                SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.操作提示),
                    LocalizationService.GetUIText(EUIText.是否重置技能点), ResetSkillPoint, () => { });
            }
        }

        public void PickOn(UIInteractiveSkill interactiveSkill)
        {
            // The picked node is enlarged by 5 percent; EndPickOn sets its scale back to one.
            interactiveSkill.transform.localScale = Vector3.one * 1.05f;
            selectedItem = interactiveSkill;
            
            selectedItemId = interactiveSkill.id;
            bool canStrengthen = false;
            // Active skills and the ke entry hide the strengthen button. Other nodes show it, but
            // it is enabled only when the node is strengthenable.
            if (FTHelper.IsActiveSkill(interactiveSkill.skill) || interactiveSkill.id == 999)
            {
                strengthenBtn.Display(false);
            }
            else
            {
                strengthenBtn.Display(true);
                if (interactiveSkill.strengthenable)
                {
                    canStrengthen = true;
                }
            }
            
            var pickOn = FTHelper.FindChildNode(interactiveSkill.gameObject, "pickOn");
            pickOn.gameObject.SetActive(true);

            strengthenBtn.Active(canStrengthen, true);

            string describe = "";
            string skillName = "";
            if(interactiveSkill.id == 999) 
            {
                skillName = LocalizationService.GetUIText(EUIText.刻之技艺);
                // For the ke entry, the descriptions of ke table ids 1 through strengthenCount are
                // joined with line breaks. A strengthenCount of 2 shows ids 1 and 2, and a missing
                // id throws.
                for (int i=0; i< interactiveSkill.strengthenCount; i++) 
                {
                   describe = describe + LocalizationService.GetSkillDescribe(this.keTableDic[(uint)(i+1)]) + "\r\n";
                }
            } 
            else if (interactiveSkill.skill != ERoleState.None)
            {
                var table = skillTableDic[(uint)interactiveSkill.skill];
                skillName = LocalizationService.GetSkillName(table);
                describe = LocalizationService.GetSkillDescribe(table);
            }
            else if (interactiveSkill.attribute != EShiLingAttribute.None)
            {
                var table = attributeTableDic[(uint)interactiveSkill.attribute];
                skillName = LocalizationService.GetAttributeName(table);
                describe = LocalizationService.GetAttributeDescribe(table);
            }
            ShowDescribe(true);
            skillDescribe.SetInfo(skillName, describe);
        }

        public void EndPickOn(UIInteractiveSkill interactiveSkill)
        {
            // Clears both the selection object and its id, so a later rebuild does not select
            // anything again.
            selectedItem = null;
            selectedItemId = 0;
            
            interactiveSkill.transform.localScale = Vector3.one;
            var pickOn = FTHelper.FindChildNode(interactiveSkill.gameObject, "pickOn");
            pickOn.gameObject.SetActive(false);
        }

        public void ShowDescribe(bool flag)
        {
            IsDescribeOpen = flag;
            describeParent.gameObject.SetActive(flag);
            // The big radar is hidden while the description is shown, and shown again when it is
            // hidden.
            parentUI.uiRadar.bigRadarTrans.gameObject.SetActive(!flag);
        }
        #endregion
    }
}
