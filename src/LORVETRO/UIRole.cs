/*
 * Runs the character screen. It builds one tab for 希德 and one for the time-spirit id stored in the
 * save data, skipping either if it is unset or not unlocked. For the chosen character it shows a
 * Live2D model or a static portrait, an HP bar with attribute rows, and a vertical list of
 * equipment slots. Init pauses game time and builds the tabs and radar before calling the base
 * Init. SwitchTab and ChangeStyle load PlayerInfo and rebuild the view through ShowPlayerInfo,
 * UpdateAttribute and InitItemKindOption. The PickOn and Trigger handlers route a selected slot to
 * either the equipment panel (playerSetting) or the skill panel (shiLingSetting). Update steps
 * controller input through the enterEdittingMode and allowEditting flags, and Close backs out of
 * editing before it really closes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// Tab screen whose tabs are characters rather than item categories; tabPlayerDic maps each tab
    /// index to its EPlayerId.
    /// </summary>
    public class UIRole : UITabNoChild
    {
        /// <summary>
        /// Data of the character shown now, reloaded by SwitchTab and ChangeStyle; when it is null,
        /// ShowPlayerInfo hides the description and stops early.
        /// </summary>
        public PlayerInfo nowRoleInfo { get; set; }
        [Header("装备配置")]
        public UIItemSetting playerSetting;
        [Header("时灵配置")]
        public UIShiLingSetting shiLingSetting;
        
        [Header("立绘")]
        public UITexture portrait;
        public GameObject live2dTexture;
        public Transform live2dParent;

        [Header("角色描述")]
        public GameObject playerDescribe;
        public UISlider hP;
        public UILabel hPNum;
        public GameObject attributePrefab;
        public UIGrid attributeGrid;
        /// <summary>
        /// Slot list built from the first left grid in Init; InitItemKindOption clears and refills
        /// it for every character shown.
        /// </summary>
        public UIGridScroll kindGridScroll { get; set; }
        public UIFTButton styleBtn;
        public GameObject rootTip;
        public GameObject maskGo;
        [Header("雷达图")]
        public UIRadar uiRadar;
        
        /// <summary>
        /// Only InitDesktop creates this frame, so it stays null in handheld layout; every user
        /// checks it first.
        /// </summary>
        public UIListFrame pcAttributeListFrame { get; set; }
        public EPlayerId nowPlayerId = EPlayerId.None;
        /// <summary>
        /// Slot whose panel is in use; cleared on tab switch, while nowKindInteractiveId survives
        /// so CreateKindItem can find the slot again after the list is rebuilt.
        /// </summary>
        public UIInteractiveKind nowKindInteractive = null;
        /// <summary>
        /// Id in the form kindText * 10 + slotId, as set by CreateKindItem.
        /// </summary>
        public uint nowKindInteractiveId;
        /// <summary>
        /// Desktop-only frame around the item list; Trigger sets its title when a slot opens.
        /// </summary>
        private UIListFrame pcItemListFrame;
        /// <summary>
        /// Live2D model that is active now; ShowPlayerInfo hides it before it shows another.
        /// </summary>
        GameObject nowLive2d;
        /// <summary>
        /// Time-spirit spawned by ChangeStyle; its physics animation stays off while the screen is
        /// open and is turned back on in Close.
        /// </summary>
        private RoleCharacter newStylePlayer;
        /// <summary>
        /// Becomes true on the first confirm press or the first mouse pick; this class only ever
        /// sets it to true.
        /// </summary>
        bool enterEdittingMode;
        /// <summary>
        /// Becomes true on the second confirm press; SwitchTab, Close and ChangeStyle clear it.
        /// </summary>
        bool allowEditting;
        /// <summary>
        /// True only for a Tori character while 时灵 is unlocked; controls the style button and the
        /// Y/R hints.
        /// </summary>
        bool allowChangeStyle;
        /// <summary>
        /// Character whose tab is selected first; InitTab compares it against each tab it creates.
        /// </summary>
        EPlayerId defaultPlayerId;

        public override void Init(params object[] data)
        {
            // Game time stays paused while the screen is open; only the Close path that really
            // closes the screen resumes it.
            Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(true);
            frameName = EUIText.角色;
            frameIcon = "标题角色";
            hasChoosNum = false;

            // A first argument picks the starting character; otherwise the save data's current
            // hero is used.
            if (data != null&& data.Length>0)
            {
                defaultPlayerId = (EPlayerId)data[0];
            }
            else
            {
                defaultPlayerId = sceneProxy.saveData.currentHeroId;                
            }
            // Builds tabArr, maxTabIndex, initTabIndex and tabPlayerDic before the base Init runs.
            InitTab();
            uiRadar.Init();
            uiRadar.ShowBigRadar();

            // Created before base.Init because InitHandheld and InitDesktop both call Init on it.
            kindGridScroll = CreateGridScroll(leftGridTransArr[0]);

            FTConfig.AddLabelMono(attributePrefab);

            // Both panels receive this screen so they can call back into it, for example OpenSkill
            // or RefreshSkillPoint.
            playerSetting.Init(this);
            shiLingSetting.Init(this);

            base.Init(data);
        }

        /// <summary>
        /// Handheld layout: fixed sizes and positions, with the description panel moved into the
        /// left grid.
        /// </summary>
        protected override void InitHandheld()
        {
            base.InitHandheld();

            ((UIFrameHandheld)frameMono).SetPanel(500, 240);
            // The handheld slot grid is a child named "itemKindHandheld", and the desktop grid is
            // "itemKindDesktop".
            GameObject itemGrid = leftGridTransArr[0].gameObject.FindChildNode("itemKindHandheld").gameObject;
            kindGridScroll.Init(90, 95, itemGrid, false, false);
            itemGrid.AddFocusMono();

            playerSetting.itemGridScroll.InitGoodDefault(550);
            playerSetting.itemGridScroll.SetView(550, 350, Vector2.zero, new Vector2(0, 30), 20, 10, FTConfig.uiPickOnColor);
            playerSetting.itemGridScroll.transform.localPosition = new Vector3(0, -30, 0);
            
            // The HP bar background and fill are both widened to 425 so they stay aligned.
            hP.transform.SetGoScale();
            hP.transform.localPosition = new Vector3(-185, -113, 0);
            hP.gameObject.FindChildNodeComponent<UITexture>("back").width = 425;
            hP.gameObject.FindChildNodeComponent<UITexture>("fore").width = 425;

            shiLingSetting.styleSprite.transform.localPosition = new Vector3(200, 20, 0);
            shiLingSetting.styleSprite.width = 250;
            shiLingSetting.styleSprite.height = 250;
            styleBtn.transform.SetGoScale();
            styleBtn.transform.localPosition = new Vector3(280, 80, 0);

            // SetParent keeps the world transform, so the local position and scale are reset right
            // after.
            playerDescribe.transform.SetParent(leftGridTransArr[0]);
            playerDescribe.transform.localPosition = new Vector3(-65, 360, 0);
            playerDescribe.transform.localScale = Vector3.one;

            attributeGrid.cellHeight = 30;
            attributeGrid.pivot = UIWidget.Pivot.BottomLeft;
            attributeGrid.transform.localPosition = new Vector3(-175, -65, 0);
            
            uiRadar.bigRadarTrans.localScale = Vector3.one * 0.420f;
            uiRadar.bigRadarTrans.localPosition = new Vector3(0, 200, 0);

            shiLingSetting.skillList.SetGoScale();
            shiLingSetting.skillList.localPosition = new Vector3(0, -30, 0);
            shiLingSetting.resetBtn.transform.SetGoScale();
        }

        /// <summary>
        /// Desktop layout: wraps the description, slot list and item list in list frames with
        /// scroll bars.
        /// </summary>
        protected override void InitDesktop()
        {
            base.InitDesktop();

            // Heights in UI units for the attribute frame, the slot-list frame and the item-list
            // frame.
            int pcAttributeHeight = 360;

            int pcRootListHeight = 500;
            int itemListHeight = 310;

            bool scrollMove = false;

            // On Steam Deck the frame heights are divided by steamDeckScale and rounded up; with a
            // scale of 1.25, 360 becomes 288 and 500 becomes 400. Slot-list scrolling is also
            // turned on.
            if (FTConfig.isSteamDeck)
            {
                scrollMove = true;
                pcAttributeHeight = Mathf.CeilToInt(pcAttributeHeight / FTConfig.steamDeckScale);
                pcRootListHeight = Mathf.CeilToInt(pcRootListHeight / FTConfig.steamDeckScale);
                itemListHeight = 325;

                //Steamdeck 调整字体位置
                playerSetting.itemGridScroll.transform.localPosition = new Vector3(0, 40, 0);
                playerSetting.describeParent.transform.localPosition = new Vector3(0, 495, 0);

                attributeGrid.transform.localPosition = new Vector3(-211, 80, 0);

                hP.transform.SetGoScale();
                // Only the x position is scaled, so the bar keeps its height while moving sideways
                // with the scaled layout.
                Vector3 pos = hP.transform.localPosition;
                pos.x *= FTConfig.steamDeckScale;
                hP.transform.localPosition = pos;

                uiRadar.bigRadarTrans.localScale = Vector3.one * 0.420f;
                uiRadar.bigRadarTrans.localPosition = new Vector3(0, 200, 0);

                styleBtn.transform.SetGoScale();

                shiLingSetting.skillList.SetGoScale();
                shiLingSetting.resetBtn.transform.SetGoScale();
                shiLingSetting.skillList.localPosition = new Vector3(0, 40, 0);
                shiLingSetting.describeParent.localPosition = new Vector3(0, 455, 0);

                styleBtn.transform.localPosition = new Vector3(185, 135, 0);
                // Added to the current position rather than set, so the shift is relative to where
                // the prefab placed the sprite.
                shiLingSetting.styleSprite.transform.localPosition += new Vector3(FTConfig.GetScaleSize(30), 0, 0);
            }

            UIGridScroll itemGridScroll = playerSetting.itemGridScroll;
            itemGridScroll.InitGoodDefault(500);

            GameObject itemGrid = leftGridTransArr[0].gameObject.FindChildNode("itemKindDesktop").gameObject;
            kindGridScroll.Init(90, 100, itemGrid, false, scrollMove);
            itemGrid.AddFocusMono();
            var frameDesktop = (UIFrameDesktop)frameMono;
            // The attribute frame is tied to this screen, while the slot and item frames take the
            // scroll view and scroll bar of their grid instead.
            pcAttributeListFrame = frameDesktop.CreateListFrame(playerDescribe.transform, 400, pcAttributeHeight, this);
            UIListFrame kindListFrame = frameDesktop.CreateListFrame(leftGridTransArr[0], 400, pcRootListHeight, null, kindGridScroll.scrollView, kindGridScroll.scrollBar);
            frameDesktop.SetListTitle(kindListFrame, EUIText.装配);

            pcItemListFrame = frameDesktop.CreateListFrame(itemGridScroll.transform, 550, itemListHeight, null, itemGridScroll.scrollView, itemGridScroll.scrollBar);   
        }

        /// <summary>
        /// Candidate order fixes tab order: 希德 first, then the current time-spirit. An entry is
        /// skipped if it is None or its character is not unlocked.
        /// </summary>
        private void InitTab()
        {
            var tempTabPlayerDic = new EPlayerId[]
            {
                EPlayerId.希德,
                sceneProxy.saveData.currentShiLingId,
            };
            var tabPrefab = tabTrans.gameObject.FindChildNode("tabPrefab").gameObject;
            var tabList =new System.Collections.Generic.List<UILabelButton>();
            foreach(var playerId in tempTabPlayerDic)
            {
                if (playerId == EPlayerId.None)
                {
                    continue;
                }

                bool open = sceneProxy.OpenData.CheckCharacterOpen((int)playerId);
                if (!open)
                {
                    continue;
                }
                // Each tab is a clone of a template child named "tabPrefab", named after its
                // character id.
                GameObject newTabGo = GameObject.Instantiate(tabPrefab);
                newTabGo.name = playerId.ToString();
                newTabGo.SetActive(true);
                newTabGo.transform.SetParent(this.tabTrans);
                newTabGo.transform.localPosition = Vector3.zero;
                newTabGo.transform.localScale = Vector3.one;
                var labelButton = newTabGo.GetComponent<UILabelButton>();
                string cName = LocalizationService.GetCharacterName(TableService.GetCharacterTable((uint)playerId));
                labelButton.buttonMono.SetText(cName);
                labelButton.RegisterMouseEvent(this);
                // The index is the number of tabs made so far, so indexes stay contiguous after a
                // skip; if 希德 is locked, the time-spirit gets index 0.
                int tabIndex = tabList.Count;
                labelButton.tabIndex = tabIndex;
                // initTabIndex changes only when the default character got a tab; otherwise it
                // keeps the value it already had.
                if (defaultPlayerId == playerId)
                {
                    initTabIndex = tabIndex;
                }
                tabPlayerDic.Add(tabIndex, playerId);
                tabList.Add(labelButton);
            }
            tabArr = tabList.ToArray();
            // With two tabs this is 1; with no unlocked character it is -1.
            maxTabIndex = tabArr.Length - 1;
        }

        /// <summary>
        /// The Y and R hints start hidden; ShowPlayerInfo shows them only when a style change is
        /// allowed.
        /// </summary>
        protected override void InitTip()
        {
            base.InitTip();
            DisplayTipY(false);
        }

        protected override void Show()
        {
            base.Show();
            // The style button is bound to ChangeStyle each time the screen is shown.
            styleBtn.RegisterMouseEvent(this, ChangeStyle);
        }

        protected override void Update()
        {
            // In mobile mode all input handling here is skipped, including base.Update.
            if (FTConfig.MobileMode)
                return;

            base.Update();

            // Each confirm press advances one step: the first focuses the slot list, the second
            // uses the focused entry and allows editing, and later presses click the confirm
            // button of whichever description panel is open, checking equipment before skills.
            if (InputService.CheckUIOK())
            {
                if (!enterEdittingMode)
                {
                    SetRootInteractive();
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
                else if (playerSetting.IsDescribeOpen)
                {
                    playerSetting.settingBtn.Click();
                }
                else if (shiLingSetting.IsDescribeOpen)
                {
                    shiLingSetting.strengthenBtn.Click();
                }
            }

            // X resets skills only while the skill description is open.
            if (InputService.CheckUIHandleXDown() && shiLingSetting.IsDescribeOpen)
            {
                shiLingSetting.resetBtn.Click();
            }

            // Y or R always clicks the style button; whether that changes anything depends on the
            // button's state.
            if (InputService.CheckUIHandleYKeybordRDown())
            {
                styleBtn.Click();
            }
            // The right stick scrolls each open description, both of them if both are open, scaled
            // by FTConfig.RightStickScroll.
            float stickV= HandleInput.GetRightStickV();
            if (stickV != 0)
            {
                if (playerSetting.IsDescribeOpen)
                {
                    playerSetting.itemDescribe.Scroll(FTConfig.RightStickScroll * stickV);
                }
                if (shiLingSetting.IsDescribeOpen)
                {
                    shiLingSetting.skillDescribe.Scroll(FTConfig.RightStickScroll * stickV);
                }
            }
        }

        /// <summary>
        /// The state is reset only when the base class accepted the switch. Both panels close and
        /// the slot object is dropped, but its id is kept, so a slot with the same id in the new
        /// list is selected again.
        /// </summary>
        public override bool SwitchTab(int tabIndex)
        { 
            var flag = base.SwitchTab(tabIndex);
            if (flag)
            {
                allowEditting = false;
                nowKindInteractive = null;
                playerSetting.Close();
                shiLingSetting.Close();
                // tabIndex must be a key InitTab or ChangeStyle wrote into tabPlayerDic.
                nowPlayerId = tabPlayerDic[tabIndex];
                nowRoleInfo = sceneProxy.GetPlayerInfo(nowPlayerId);
                ShowPlayerInfo(nowPlayerId);
            }
            return flag;
        }

        public override void Close(GameObject go = null)
        {
            // With a controller, Close while editing only closes the panels and returns focus to
            // the slot list; a second Close really closes the screen.
            if (allowEditting && FTConfig.handlerActive)
            {
                playerSetting.Close();
                shiLingSetting.Close();
                SetRootInteractive();
                allowEditting = false;
                return;
            }

            base.Close(go);
            Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(false);
            // Set only if ChangeStyle ran; the swapped time-spirit gets its physics animation
            // back.
            if(newStylePlayer != null )
                newStylePlayer.roleAnima2D.PhysicAnimator(true);
        }

        /// <summary>
        /// The Y and R hint icons are always shown or hidden together, then the tip bar relayouts.
        /// </summary>
        private void DisplayTipY(bool flag)
        {
            adapterTip.gameObject.FindChildNode("Y").gameObject.SetActive(flag);
            adapterTip.gameObject.FindChildNode("R").gameObject.SetActive(flag);
            adapterTip.Refresh();
       }

        #region UI列表交互
        /// <summary>
        /// Shows or hides the "close" child of the attribute frame; does nothing in handheld
        /// layout.
        /// </summary>
        public void DisplayAttributeClose(bool flag)
        {
            if (pcAttributeListFrame)
                pcAttributeListFrame.gameObject.FindChildNode("close").gameObject.SetActive(flag);
        }

        public void DisplayTopInfo(bool flag)
        {
            adapterTip.gameObject.SetActive(flag);
        }

        /// <summary>
        /// A new list holding only the slot entries, used as the root focus set.
        /// </summary>
        public List<UIInteractive> GetAllInteractive()
        {
            List<UIInteractive> uiInteractives = new List<UIInteractive>();
            uiInteractives.AddRange(kindGridScroll.interactiveList);
            return uiInteractives;
        }

        /// <summary>
        /// With no remembered slot, focus starts at the default. Otherwise the current interactive
        /// is cleared, the set is rebuilt, and the remembered slot is made current.
        /// </summary>
        public void SetRootInteractive()
        {
            if (nowKindInteractive == null)
            {
                InteractiveUIInit(GetAllInteractive());
            }
            else
            {
                nowUIInteractive = null;
                InteractiveUIInit(GetAllInteractive(), false);
                SetNowUIInteractive(nowKindInteractive, false);
            }
        }

        #endregion

        #region 角色
        /// <summary>
        /// Tab index to character; ChangeStyle overwrites the current tab's entry when the style
        /// flips.
        /// </summary>
        private Dictionary<int, EPlayerId> tabPlayerDic = new Dictionary<int, EPlayerId>();
        /// <summary>
        /// Loaded Live2D models per character, so a character shown again reuses its model instead
        /// of loading it again.
        /// </summary>
        private Dictionary<EPlayerId, GameObject> live2dDic = new Dictionary<EPlayerId, GameObject>();
        /// <summary>
        /// Shows the model or portrait, the title, attributes, style controls and the slot list for
        /// playerId; expects nowRoleInfo to already belong to that character.
        /// </summary>
        private void ShowPlayerInfo(EPlayerId playerId)
        {
            if (nowLive2d)
            {
                nowLive2d.SetActive(false);
                nowLive2d = null;
            }

            // A cached model is simply reactivated; its position and scale were set when it was
            // first loaded.
            if (live2dDic.ContainsKey(playerId))
            {
                portrait.gameObject.SetActive(false);
                live2dTexture.SetActive(true);
                live2dParent.gameObject.SetActive(true);
                nowLive2d = live2dDic[playerId];
                nowLive2d.SetActive(true);
            }
            else
            {
                // Only these five characters map to a Live2D prefab name; any other character
                // falls back to a static portrait.
                string playerName = null;
                if (playerId == EPlayerId.希德)
                {
                    playerName = "西德基础";
                }
                else if (playerId == EPlayerId.红莲)
                {
                    playerName = FTConfig.setupConfig.forAudit ?"托莉和谐" : "托莉短马甲";
                }
                else if(playerId == EPlayerId.浮叶)
                {
                    playerName = "浮叶托莉";
                }
                else if (playerId == EPlayerId.凯夏)
                {
                    playerName = "凯夏";
                }
                else if (playerId == EPlayerId.莉斯)
                {
                    playerName = "莉斯s";
                }
                if (!string.IsNullOrEmpty(playerName))
                {
                    portrait.gameObject.SetActive(false);
                    live2dTexture.SetActive(true);
                    live2dParent.gameObject.SetActive(true);

                    // Models are mirrored horizontally at size 650 by default, giving a localScale
                    // of (-650, 650, 650); 希德 is not mirrored and uses 600, and 浮叶 is raised by
                    // 10.
                    Vector3 scale = new Vector3(-1, 1, 1);
                    float _scale = 1;
                    float xx = 0;
                    float yy = 0;
                    // The default path is "Live2D/<id>/<name>.prefab"; for 红莲 one extra folder is
                    // inserted, chosen by forAudit.
                    string auditRoute = "/";
                    _scale = 650;
                    switch (playerId)
                    {
                        case EPlayerId.希德:
                            scale = Vector3.one;
                            _scale = 600;
                            break;
                        case EPlayerId.红莲:
                            auditRoute = "/" + (FTConfig.setupConfig.forAudit ? "":"不") + "过审/";
                            break;
                        case EPlayerId.浮叶:
                            yy = 10;
                            break;
                    }
                    nowLive2d = Stars.ResourceMgr.GetGameObject("Live2D/" + playerId.ToString()
                                     + auditRoute + playerName + ".prefab", live2dParent,null,true);

                    // The animator runs on unscaled time, so it is independent of Time.timeScale.
                    nowLive2d.transform.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
                    nowLive2d.transform.GetComponent<Live2D.Cubism.Rendering.CubismRenderController>().SortingMode = Live2D.Cubism.Rendering.CubismSortingMode.BackToFrontOrder;  //设置播放顺序
                    nowLive2d.transform.localPosition = new Vector3(xx, yy, 0);
                    nowLive2d.transform.localScale = scale * _scale;
                    // Only reached when the cache has no entry for this character, so Add never
                    // sees a duplicate key.
                    live2dDic.Add(playerId, nowLive2d);
                }
                else
                {
                    portrait.gameObject.SetActive(true);
                    live2dTexture.SetActive(false);
                    live2dParent.gameObject.SetActive(false);
                    // The portrait is loaded from "Texture\立绘表情\<id>.png"; its y position defaults
                    // to -430, with -350 for 红莲 and -400 for 浮叶.
                    string imagePath = "Texture\\立绘表情\\" + playerId.ToString() + ".png";
                    portrait.mainTexture = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute(imagePath);

                    float posY = -430;
                    switch (playerId)
                    {
                        case EPlayerId.红莲:
                            posY = -350;
                            break;
                        case EPlayerId.浮叶:
                            posY = -400;
                            break;
                    }
                    portrait.transform.localPosition = new Vector3(0, posY, 0);
                }
            }

            // With no data, the description is hidden and the attributes, style controls and slot
            // list are left as they were.
            if(nowRoleInfo == null)
            {
                playerDescribe.SetActive(false);
                return;
            }
            bool isTOri = FTHelper.IsTori((int)playerId);
            playerDescribe.SetActive(true);
            //换装页签
            if (pcAttributeListFrame)
            {
                if (isTOri)
                {
                    EUIText temptitle = (EUIText)(playerId == EPlayerId.红莲 ? EUIText.托莉头像标题 : EUIText.托莉明怀头像标题);
                    ((UIFrameDesktop)frameMono).SetListTitle(pcAttributeListFrame,
                   temptitle);
                }
                else
                {
                    string titleUnity = LocalizationService.GetCharacterName(TableService.GetCharacterTable((uint)playerId));
                    ((UIFrameDesktop)frameMono).SetListTitle(pcAttributeListFrame,
                   EUIText.None, null, titleUnity);
                }

            }

            UpdateAttribute(playerId);

            // A style change needs a Tori character and an unlocked 时灵.
            bool shilingOpen = sceneProxy.OpenData.CheckCharacterOpen((int)EPlayerId.时灵);
            allowChangeStyle = isTOri && shilingOpen;

            // The button sprite names the other style, while the label sprite names the current
            // one: 红莲字样 for 红莲, 浮叶字样 for anything else.
            string styleIconText = nowPlayerId == EPlayerId.红莲 ? "流派转换浮叶" : "流派转换红莲";
            styleBtn.GetComponent<UISprite>().spriteName = styleIconText;

            string styleName = nowPlayerId == EPlayerId.红莲 ? "红莲字样": "浮叶字样";
            shiLingSetting.styleSprite.spriteName = styleName;

            shiLingSetting.styleSprite.gameObject.SetActive(isTOri);

            styleBtn.Display(allowChangeStyle);
            DisplayTipY(allowChangeStyle);
            // The attribute frame's close button is shown only when the style button is hidden.
            DisplayAttributeClose(!allowChangeStyle);

            InitItemKindOption();
        }

        /// <summary>
        /// Fills the HP bar and rebuilds the attribute rows. Attack is round(ATK * (1 + buff)), so
        /// ATK 40 with a 0.25 buff gives 50.
        /// </summary>
        public void UpdateAttribute(EPlayerId playerId)
        {
            var attr = nowRoleInfo.attr;
            string midelLine = ": ";
            string prefix = " / ";
            int maxHp = sceneProxy.GetPlayerMaxHp(playerId);
            float playerAttackBuff = sceneProxy.GetPlayerAttackBuff(playerId);
            int atk = Mathf.RoundToInt(attr.GetATK() * (1f + playerAttackBuff));
            float crit = sceneProxy.GetPlayerAttributeCrit(playerId);

            hPNum.text = FTHelper.BoldText($"{"HP"}{midelLine}{attr.HP}{prefix}{maxHp}");     
            // Fill ratio of current HP over max HP; HP 30 of 120 gives 0.25.
            hP.value = attr.HP * 1.0f / maxHp;

            // Children are destroyed immediately, so Reposition lays out only the rows added
            // below.
            attributeGrid.transform.DestroyChildrenImmediate();
            InitAttributeEntry(LocalizationService.GetUIText(EUIText.等级) + midelLine + attr.Level);
            InitAttributeEntry(LocalizationService.GetUIText(EUIText.升级经验) + midelLine + attr.NowExp + prefix + attr.LevelExp);
            InitAttributeEntry(LocalizationService.GetUIText(EUIText.攻击力) + midelLine + atk);
            // Fractions are shown as percentages, so 0.15 becomes "15%".
            InitAttributeEntry(LocalizationService.GetUIText(EUIText.韧性) + midelLine + (attr.ToughnessBase * 100).ToString() + "%");
            InitAttributeEntry(LocalizationService.GetUIText(EUIText.灵巧) + midelLine + (attr.GetAGI() * 100).ToString() + "%");
            InitAttributeEntry(LocalizationService.GetUIText(EUIText.暴击率) + midelLine + ((crit) * 100).ToString() + "%");
            // Tori characters show evade rate; the others show damage reduction.
            if (FTHelper.IsTori((int)playerId))
            {
                float miss = sceneProxy.GetPlayerAttributeMissRate(playerId);
                InitAttributeEntry(LocalizationService.GetUIText(EUIText.回避率) + midelLine + (miss * 100).ToString() + "%");
            }
            else
            {
                Hero hero = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
                var strengthenRefit = hero.GetStrengthenRefit();
                // Damage reduction is the strengthen refit's Def plus the weapon refit's def, each
                // counting 0 when absent, and is always read from the hero.
                float defStrengthen = strengthenRefit==null ? 0 : strengthenRefit.Def;
                float defWeapon = hero.weaponConfigRefit == null ? 0 : hero.weaponConfigRefit.equipTable.def;
                InitAttributeEntry(LocalizationService.GetUIText(EUIText.减伤) + midelLine + ((defStrengthen + defWeapon) * 100).ToString() + "%");
            }

            attributeGrid.Reposition();
        }
        #endregion

        #region 装备列表

        /// <summary>
        /// Time-spirits get slots for 刻之技艺, 零食 and 饰品; everyone else gets 基础武器, 改装武器, 口袋 and 饰品.
        /// lastInteractive is passed by ref so each new slot links up and down with the previous
        /// one.
        /// </summary>
        public void InitItemKindOption()
        {
            kindGridScroll.Clear();
            EUIText[] subtitleUIText = FTHelper.IsTimeSoul((int)nowPlayerId) ?
                 new EUIText[] { EUIText.刻之技艺, EUIText.零食, EUIText.饰品 }
            : new EUIText[] { EUIText.基础武器, EUIText.改装武器, EUIText.口袋, EUIText.饰品 };

            UIInteractive lastInteractive = null;
            for (int i = 0; i < subtitleUIText.Length; i++)
            {
                InitEquipInfo(subtitleUIText[i], ref lastInteractive);
            }
            kindGridScroll.ReposInteractivsScroll();
            // After a rebuild in editing mode, focus returns to the remembered slot or to the
            // default.
            if (enterEdittingMode)
            {
                SetRootInteractive();
            }
        }

        /// <summary>
        /// id counts slots within one kind, starting at 0, and grows only in the pocket and
        /// ornament loops.
        /// </summary>
        public void InitEquipInfo(EUIText kindText, ref UIInteractive lastKindInteractive)
        {
            int id = 0;
            switch (kindText)
            {
                case EUIText.基础武器:
                    CreateKindItem(kindText, id, nowRoleInfo.weaponId, 0, ref lastKindInteractive);
                    break;
                case EUIText.改装武器:
                    // The refit weapon slot exists only for the hero.
                    if (FTHelper.IsHero((int)nowPlayerId))
                    {
                        CreateKindItem(kindText, id, nowRoleInfo.refitId, 0, ref lastKindInteractive);
                    }
                    break;
                case EUIText.刻之技艺:
                    CreateKindItem(kindText, id, 0, 0, ref lastKindInteractive);
                    break;
                case EUIText.口袋:
                case EUIText.零食:
                    var pocket = nowRoleInfo.pocket;
                    // Up to three pocket slots, and never more than the id list holds. Since
                    // skipped indexes all come after the last created slot, id and i stay equal.
                    for (int i = 0; i < 3; i++)
                    {
                        if(i >= pocket.idList.Count)
                        {
                            continue;
                        }
                        bool hasItem = pocket.idList[i] != 0;
                        // A nonzero id whose item is no longer in the bag is shown as empty and
                        // removed from the pocket.
                        if (hasItem)
                        {
                            hasItem = GameFacade.GetBagMgr().HasItem(pocket.idList[i], 1);
                            if (!hasItem)
                            {
                                pocket.RemovePocketByIndex(id);
                            }
                        }
                            
                        CreateKindItem(kindText, id, hasItem ? pocket.idList[i] : 0, i + 1, ref lastKindInteractive);
                        id++;
                    }
                    break;
                case EUIText.饰品:
                    var ornament = nowRoleInfo.ornament;
                    // Up to four ornament slots; an id of 0 shows an empty slot.
                    for (int i = 0; i < 4; i++)
                    {
                        if (i >= ornament.idList.Count)
                        {
                            continue;
                        }
                        CreateKindItem(kindText, id, ornament.idList[i] > 0 ? ornament.idList[i] : 0, i + 1, ref lastKindInteractive);
                        id++;
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds one slot row and its UIInteractiveKind. The title gets " &lt;index&gt;" when
        /// index &gt; 0, so the second ornament slot reads "&lt;饰品 text&gt; 2".
        /// </summary>
        private void CreateKindItem(EUIText kindText, int slotId, uint equipItemId, int index, ref UIInteractive lastKindInteractive)
        {
            string kindTitle = LocalizationService.GetUIText(kindText) + (index > 0 ? " " + index.ToString() : "");
            GameObject go = kindGridScroll.CreateItem(kindTitle);      
            if(FTConfig.isSteamDeck) 
            {
                go.transform.localScale = Vector3.one * FTConfig.steamDeckScale;
            }
            go.FindChildNodeComponent<UILabel>("kind").text = kindTitle;

            string kindIcon = "";
            EEquipKind equipType = EEquipKind.None;
            EItemType itemType = EItemType.None;

            // Maps the kind to its equip kind, item type and icon. 零食 shares EEquipKind.口袋 with
            // pockets but uses the 料理 item type, and 刻之技艺 has no item type.
            switch (kindText)
            {
                case EUIText.基础武器:
                    equipType = EEquipKind.基础武器;
                    itemType = EItemType.装备;
                    kindIcon = "武器";
                    break;
                case EUIText.改装武器:
                    equipType = EEquipKind.改装武器;
                    itemType = EItemType.装备;
                    kindIcon = "武器强化";
                    break;
                case EUIText.刻之技艺:
                    equipType = EEquipKind.刻之技艺;
                    kindIcon = "刻之技艺";
                    break;
                case EUIText.口袋:
                    equipType = EEquipKind.口袋;
                    itemType = EItemType.消耗;
                    kindIcon = "空瓶";
                    break;
                case EUIText.零食:
                    equipType = EEquipKind.口袋;
                    itemType = EItemType.料理;
                    kindIcon = "零食";
                    break;
                case EUIText.饰品:
                    equipType = EEquipKind.饰品;
                    itemType = EItemType.饰品;
                    kindIcon = "饰品";
                    break;
            }
            go.FindChildNodeComponent<UISprite>("kindIcon").spriteName = kindIcon;

            
            UITexture texture = go.FindChildNodeComponent<UITexture>("itemIcon");
            FTConfig.SetItemTexture(texture, equipItemId);
            string itemTitle = "";
            // Item names are looked up only for a real item id; empty slots keep an empty title.
            if (equipItemId > 0)
            {
                itemTitle = LocalizationService.GetItemName(TableService.GetItemTable(equipItemId));
                if(equipItemId == 69 && sceneProxy.OpenData.useBaWangZhiLuang)
                {
                    texture.color = FTConfig.uiDesktopDisableColor;
                }
            }

            var interactiveKind = go.transform.GetOrAddComponent<UIInteractiveKind>();
            // Ids stay unique per slot while slotId is below 10, and slots here reach 3 at most;
            // for a kind whose enum value is 7, slot 2 gets id 72.
            interactiveKind.id = (uint)kindText * 10 + (uint)slotId;
            interactiveKind.slotId = slotId;
            interactiveKind.kindText = kindText;
            interactiveKind.kindTitle = kindTitle;
            interactiveKind.kindIcon = kindIcon;
            interactiveKind.itemType = itemType;
            interactiveKind.equipType = equipType;
            interactiveKind.equipItemId = equipItemId;

            // The first slot becomes the default focus; each later one links to the previous slot
            // for up and down navigation.
            if (lastKindInteractive == null)
            {
                interactiveKind.defaultFocus = true;
            }
            else
            {
                lastKindInteractive.down = interactiveKind;
                interactiveKind.up = lastKindInteractive;
            }
            lastKindInteractive = interactiveKind;


            if (equipItemId > 0)
            {
                interactiveKind.itemTable = TableService.GetItemTable(equipItemId);
            }


            // A rebuilt slot with the remembered id becomes the current slot again.
            if (this.nowKindInteractiveId == interactiveKind.id)
            {
                nowKindInteractive = interactiveKind;
            }



            kindGridScroll.AddInteractive(interactiveKind);
            RegisterAllEvent(interactiveKind);

            // The 刻之技艺 slot shows remaining skill points where other slots show the item name.
            if (equipType == EEquipKind.刻之技艺)
            {
                RefreshSkillPoint(interactiveKind);
            }
            else
            {
                go.FindChildNodeComponent<UILabel>("itemName").text = itemTitle;
            }
        }
        #endregion

        /// <summary>
        /// Adds one attribute row cloned from attributePrefab, which stays as the template.
        /// SetParent keeps the world scale, hence the scale reset.
        /// </summary>
        private void InitAttributeEntry(string text)
        {
            GameObject entry = GameObject.Instantiate(attributePrefab);
            entry.SetActive(true);
            entry.transform.SetParent(attributeGrid.transform);
            entry.transform.localScale = Vector3.one;
            var entryLabel = entry.GetComponent<UILabel>();
            entryLabel.text = text;
        }

        #region 交互设置

        /// <summary>
        /// Flips the time-spirit between 红莲 and 浮叶. It closes the panels, rewrites the current tab
        /// and the save data, refreshes the screen, then replaces the spawned character in the
        /// scene.
        /// </summary>
        public void ChangeStyle()
        {
            //收起列表
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(
                        304, 1f, false, EAudioType.音效, 0f);
            playerSetting.Close();
            shiLingSetting.Close();
            allowEditting = false;

            //销毁时灵
            ShiLing shiLing = Stars.SingletonMonoBehaviour <PlayerService>.Instance.ShiLing;
            // The old position is read before the object is destroyed, so the new one spawns in
            // the same place.
            Vector3 temp = shiLing.transform.localPosition;
            // 浮叶's shields on the hero are removed when leaving that style.
            if (shiLing.playerId == EPlayerId.浮叶)
            {
                Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.DestroyAllFuYeShield();
            }
            // Based on the spawned character, not on the tab: 红莲 becomes 浮叶, and anything else
            // becomes 红莲.
            nowPlayerId = shiLing.playerId == EPlayerId.红莲 ? EPlayerId.浮叶 : EPlayerId.红莲;
            tabPlayerDic[nowTabIndex] = nowPlayerId;
            nowRoleInfo = sceneProxy.GetPlayerInfo(nowPlayerId);
            ShowPlayerInfo(nowPlayerId);
            sceneProxy.saveData.currentShiLingId = nowPlayerId;

            // With mouse and keyboard, the highlight is ended and focus cleared, because the slot
            // list was rebuilt under it.
            if (FTConfig.kbMouseActive)
            {
                if (nowUIInteractive != null)
                {
                    nowUIInteractive.EndPitchOn();
                }
                SetNowUIInteractive(null, false);
            }
            //替换时灵
            CharacterOperation test = new CharacterOperation();
            test.characterId = (int)nowPlayerId;
            test.eRoleState = ERoleState.闲置;
            test.posture = shiLing.modelPosture;
            test.direction = shiLing.currentDirection;
            test.InitPosition = new SVector3(temp.x, temp.y, 0);
            GameObject.Destroy(shiLing.gameObject);
            newStylePlayer = test.Create(true);
            // Physics animation stays off while the screen is open; Close turns it back on.
            newStylePlayer.roleAnima2D.PhysicAnimator(false);
        }
        #endregion

        #region 选中
        /// <summary>
        /// Slot and item entries skip the base focus scaling; other controls keep it.
        /// </summary>
        protected override void FocusScale(GameObject obj, bool isFocus, bool pickOn)
        {
            UIInteractive uIInteractive = obj.GetComponent<UIInteractive>();
            if (uIInteractive != null)
            {
                if (uIInteractive.GetType() == typeof(UIInteractiveKind) || uIInteractive.GetType() == typeof(UIInteractiveItem))
                {
                    return;
                }
            }
            base.FocusScale(obj, isFocus, pickOn);
        }

        public override void FocusLabel(GameObject obj, bool isFocus, bool pickOn)
        {
            // The small radar object gets no label focus effect.
            if (obj.name == "RadarSmall")
            {
                return;
            }
            base.FocusLabel(obj, isFocus, pickOn);
        }

        /// <summary>
        /// Sends the pick to the panel that owns the entry type. A picked slot is remembered by
        /// both object and id and scrolled into view.
        /// </summary>
        public override void PickOn(GameObject obj)
        {
            UIInteractive uIInteractive = obj.GetComponent<UIInteractive>();          
            if (uIInteractive != null)
            {
                base.PickOn(obj);
                if (uIInteractive is UIInteractiveSkill)
                {
                    shiLingSetting.PickOn((UIInteractiveSkill)uIInteractive);
                }
                else if (uIInteractive is UIInteractiveKind)
                {
                    nowKindInteractive = (UIInteractiveKind)uIInteractive;
                    nowKindInteractiveId = nowKindInteractive.id;
                    kindGridScroll.Scroll(nowKindInteractive,false);
                }
                else if (uIInteractive is UIInteractiveItem)
                {
                    playerSetting.PickOn((UIInteractiveItem)uIInteractive);
                }

                // A mouse pick skips the first confirm step of the controller flow.
                if (FTConfig.kbMouseActive && !enterEdittingMode)
                {
                    enterEdittingMode = true;
                }
            }
        }

        public override void EndPickOn(GameObject obj)
        {
            UIInteractive uIInteractive = obj.GetComponent<UIInteractive>();
            if (uIInteractive != null)
            {
                base.EndPickOn(obj);
                // Unpicking a slot closes the panel for its kind: the skill panel for 刻之技艺, the
                // equipment panel otherwise.
                if (uIInteractive is UIInteractiveKind)
                {              
                    if (((UIInteractiveKind)uIInteractive).equipType == EEquipKind.刻之技艺)
                    {
                        shiLingSetting.Close();
                    }
                    else
                    {
                        playerSetting.Close();                        
                    }
                }
                else if (uIInteractive is UIInteractiveSkill)
                {
                    shiLingSetting.EndPickOn((UIInteractiveSkill)uIInteractive);
                }
                else if (uIInteractive is UIInteractiveItem)
                {
                    playerSetting.EndPickOn((UIInteractiveItem)uIInteractive);
                }
            }
        }

        #endregion

        #region 触发
        /// <summary>
        /// For a slot, reads nowKindInteractive rather than obj, so it expects PickOn to have set
        /// it. It titles the desktop item list "&lt;slot title&gt; / &lt;可选物品 text&gt;" and opens
        /// the matching panel.
        /// </summary>
        public override void Trigger(GameObject obj)
        {
            base.Trigger(obj);
            UIInteractive uIInteractive = obj.GetComponent<UIInteractive>();
            if (uIInteractive != null)
            {
                if (uIInteractive is UIInteractiveKind)
                {
                    string titleUnity = nowKindInteractive.kindTitle +" / "+ LocalizationService.GetUIText(EUIText.可选物品);
                    if (!FTConfig.HandheldMode)
                    {
                        ((UIFrameDesktop)frameMono).SetListTitle(pcItemListFrame,
                        EUIText.None, nowKindInteractive.kindIcon, titleUnity);
                    }
                    if (nowKindInteractive.equipType == EEquipKind.刻之技艺)
                    {
                        shiLingSetting.Open();
                    }
                    else
                    {
                        playerSetting.Open();
                    }
                }
            }
        }
        #endregion

        #region 鼠标代替摇杆
        /// <summary>
        /// Hovering the selected slot changes nothing. Other slots get focus directly and skip the
        /// base hover handling.
        /// </summary>
        public override void UIHoverOver(GameObject obj)
        {
            UIInteractive uIInteractive = obj.GetComponent<UIInteractive>();
            if (uIInteractive != null && uIInteractive.GetType() == typeof(UIInteractiveKind))
            {
                if (nowKindInteractive == (UIInteractiveKind)uIInteractive)
                {
                    return;
                }
                this.UIFocus(obj, true);
                return;
            }
            base.UIHoverOver(obj);
        }

        public override void UIHoverOut(GameObject obj)
        {
            UIInteractive uIInteractive = obj.GetComponent<UIInteractive>();
            if (uIInteractive != null && uIInteractive.GetType() == typeof(UIInteractiveKind))
            {               
                if (nowKindInteractive == (UIInteractiveKind)uIInteractive)
                {
                    return;
                }
                this.UIFocus(obj, false);
                return;
            }
            base.UIHoverOut(obj);
        }
        /// <summary>
        /// Ignores null, inactive, disabled or already current entries. A previous slot's highlight
        /// ends only when a different slot arrives, so the chosen slot stays lit while focus moves
        /// through the item list.
        /// </summary>
        public override void HandleUIInteractive(UIInteractive uiInteractive)
        {
            if (uiInteractive != null&& uiInteractive.gameObject.activeSelf&&uiInteractive.enabled)
            {
                if (uiInteractive == nowUIInteractive)
                    return;
                if (uiInteractive is UIInteractiveKind && nowKindInteractive != null && nowKindInteractive != uiInteractive)
                {
                    nowKindInteractive.EndPitchOn();
                }
                if (nowUIInteractive != null && !(nowUIInteractive is UIInteractiveKind))
                {
                    nowUIInteractive.EndPitchOn();
                }
                SetNowUIInteractive(uiInteractive);               
            }
        }

        /// <summary>
        /// The equipment description is closed before the skill panel opens, so only one is open at
        /// a time.
        /// </summary>
        public void OpenSkill()
        {
            if (playerSetting.IsDescribeOpen)
            {
                playerSetting.Close();
            }
            shiLingSetting.Open();
        }

        /// <summary>
        /// Writes "&lt;剩余技能点 text&gt;: &lt;bold points&gt;" into the slot's itemName label, using
        /// the current character's skill data.
        /// </summary>
        public void RefreshSkillPoint(UIInteractiveKind interactiveKind)
        {
            string itemTitle = LocalizationService.GetUIText(EUIText.剩余技能点) + ": "+FTHelper.BoldText(nowRoleInfo.skill.leftPoint.ToString());
            interactiveKind.gameObject.FindChildNodeComponent<UILabel>("itemName").text = itemTitle;
        }
        #endregion
    }
}
