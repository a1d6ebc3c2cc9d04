/*
 * The in-game HUD: it starts its sub-panels, adapts the layout for desktop, handheld and mobile,
 * opens the map, bag and log from keys, animates cooldown fills, builds the refit weapon's slot
 * widgets and pulses full-screen masks. Init hands itself to each sub-panel, finds the dodge and
 * nail-gun nodes under BattleParent, creates the mediator, calls base.Init, then
 * RefreshBulletRefit and DisplayBattle(false), which in turn calls RefreshShiLingUI. The jujiDic
 * and qiDongDic pools are shared by the slot builders and the cooldown setters, and are read by
 * index. maskInfoDic holds one entry for each mask whose MaskEffect coroutine is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{

    public class UIGame : UIBase
    {
        [Header("时停")] public UIGameStopTime uiStopTime;
        [Header("物品")] public UIGameItem uiItem;
        [Header("虚拟控件")] public UIGameEtc uiEtc;
        //主人公
        [Header("角色")] public UIGameRole uiRole;
        [Header("信息")] public UIGameInfo uiInfo;
        [Header("技能")] public UIGameSkill uiSkill;

        public Animator animatorGame;
        public GameObject BattleParent;
        public bool showBattle;
        public Transform RefitPanel;
        public Transform StatePanel;
        /// <summary>
        /// Taken from BattleParent in Init. DisplayBattle shows and hides it through alpha rather
        /// than SetActive, so its children stay active while it is hidden.
        /// </summary>
        private UIPanel battlePanel;

        /// <summary>
        /// The dodge and nail-gun nodes are found under "State/Grid/..." in Init. The fillAmount of
        /// each mask shows the cooldown left, going from 1 down to 0.
        /// </summary>
        private GameObject dodgeGo;
        private UISprite dodgeMask;
        private GameObject nailGunGo;
        private UISprite nailGunMask;

        public UISprite shieldMask;

        /// <summary>
        /// Index 0 to 3 follow the cases in RefreshBulletRefit: 气动改装, 娃娃改装, 狙击改装, 盾牌改装. Entry 1
        /// must carry a UIGrid, because InitRefitDollInfo repositions it.
        /// </summary>
        public GameObject[] weaponStyle;

        /// <summary>
        /// Needs at least three entries. Entry i belongs to doll number i + 1: InitDoll gets i + 1,
        /// and IEDollCD indexes with dollIndex - 1.
        /// </summary>
        public GameObject[] dollArr;

        public GameObject jujiPrefab;
        public UIGrid jujiGrid;
        /// <summary>
        /// Keys stay contiguous from 0 to Count - 1. Growth adds from Count upward and shrinking
        /// removes from maxNumber upward, and the loops in InitRefitJuJiInfo and SetBulletCD rely
        /// on this when they index by i.
        /// </summary>
        Dictionary<int, GameObject> jujiDic = new Dictionary<int, GameObject>();

        public GameObject qiDongPrefab;
        public UIGrid qiDongGrid;
        /// <summary>
        /// Pool of 气动 slot widgets. It keeps the same contiguous 0-based keys as jujiDic.
        /// </summary>
        Dictionary<int, GameObject> qiDongDic = new Dictionary<int, GameObject>();

        public GameObject enegyCollection;

        /// <summary>
        /// Created by the first low-HP mask, then paused and unpaused after that. Exit destroys its
        /// GameObject.
        /// </summary>
        private AudioSource lowHpAudio;

        /// <summary>
        /// An entry is added when a mask is first shown. The MaskEffect coroutine removes it once
        /// the mask's GameObject goes inactive.
        /// </summary>
        public Dictionary<EMaskTyple, MaskInfo> maskInfoDic = new Dictionary<EMaskTyple, MaskInfo>();
        /// <summary>
        /// Indexed by the int value of EMaskTyple.
        /// </summary>
        public UITexture[] maskTexture;

        /// <summary>
        /// The node lookups and battlePanel must be set before RefreshBulletRefit and DisplayBattle
        /// run, because DisplayBattle writes battlePanel.alpha. uiEtc is only initialised in mobile
        /// mode, and the other methods guard their uiEtc calls with FTConfig.MobileMode.
        /// </summary>
        public override void Init(params object[] data)
        {
            useAlpha = false;

            uiInfo.Init(this);
            uiRole.Init(this);

            uiStopTime.Init(this);
            uiItem.Init(this);
            uiSkill.Init(this);
            if (FTConfig.MobileMode) uiEtc.Init(this);

            this.battlePanel = BattleParent.GetComponent<UIPanel>();
            this.dodgeGo = FTHelper.FindChildNode(BattleParent.gameObject, "State/Grid/闪避").gameObject;
            this.dodgeMask = FTHelper.FindChildNodeComponent<UISprite>(this.dodgeGo, "mask");
            this.nailGunGo = FTHelper.FindChildNode(BattleParent.gameObject, "State/Grid/钉枪").gameObject;
            this.nailGunMask = FTHelper.FindChildNodeComponent<UISprite>(this.nailGunGo, "mask");

            CurMediator = new UIGameMediator("UIGameMediator", this);

            base.Init(data);

            RefreshBulletRefit();

            DisplayBattle(false);
        }

        /// <summary>
        /// Re-applies the text that depends on language: the current Tori state is refreshed with
        /// the force flag set to true, and the mission text is redrawn.
        /// </summary>
        protected override void OnLanguageChanged() {

            base.OnLanguageChanged();
            uiRole.RefreshToriState(uiRole.currentToriState, true);
            uiInfo.UpdateAllMissionText();
        }

        /// <summary>
        /// Unity's overloaded bool test on lowHpAudio also treats an already-destroyed object as
        /// false.
        /// </summary>
        public override void Exit() {

            if (lowHpAudio) {
                Destroy(lowHpAudio.gameObject);
            }

            base.Exit();
        }


        /// <summary>
        /// The Steam Deck also gets the small-screen role layout on top of the desktop layout.
        /// </summary>
        protected override void InitDesktop() {
            base.InitDesktop();
            uiInfo.InitDesktop();
            if (FTConfig.isSteamDeck)
            {
                uiRole.InitSmallScreen();
            }
        }



        /// <summary>
        /// In mobile mode the Refit and State panels are re-anchored to the bottom with fixed pixel
        /// offsets. DisplayLeftBottomBg(false) first sets RefitPanel's x to 150, but the lines
        /// after it overwrite that with 50, so RefitPanel ends at (50, 90).
        /// </summary>
        protected override void InitHandheld() {

            base.InitHandheld();

            uiInfo.InitHandheld();
            uiRole.InitSmallScreen();

            if (FTConfig.MobileMode) {

                DisplayLeftBottomBg(false);

                UIAnchor anchor1 = RefitPanel.GetComponent<UIAnchor>();
                anchor1.side = UIAnchor.Side.Bottom;
                Vector2 vec = anchor1.pixelOffset;
                vec.x = 50;
                vec.y = 90;
                anchor1.pixelOffset = vec;

                UIAnchor anchor2 = StatePanel.GetComponent<UIAnchor>();
                anchor2.side = UIAnchor.Side.Bottom;
                vec = anchor2.pixelOffset;
                vec.x = -130;
                vec.y = 95;
                anchor2.pixelOffset = vec;

                uiItem.InitMobile();

                uiInfo.InitMobile();
            }
        }

        /// <summary>
        /// Keyboard and mouse shortcuts M, B and U open the map, bag and log. Each one opens only
        /// when no global UI and no function UI is already open. Nothing here runs in mobile mode
        /// or while player input is disabled.
        /// </summary>
        private void Update() {

            if (FTConfig.MobileMode || InputService.DisablePlayerInput) return;

            if (FTConfig.kbMouseActive) {

                if (KBMouseInput.GetMDown() && !UIService.Instance.IsGlobalOpened() && !UIService.Instance.HasFuntionUIOpened()) {
                    UIService.Instance.OpenUI(UIName.UIMap);
                }
                if (KBMouseInput.GetBDown() && !UIService.Instance.IsGlobalOpened() && !UIService.Instance.HasFuntionUIOpened()) {
                    UIService.Instance.OpenUI(UIName.UIBag);
                }

                if (KBMouseInput.GetUDown() && !UIService.Instance.IsGlobalOpened() && !UIService.Instance.HasFuntionUIOpened()) {
                    UIService.Instance.OpenUI(UIName.UILog);
                }
            }
        }

        /// <summary>
        /// The time-stop control is shown only in a 副本 map while character 2 is open and
        /// openTimeStop is set. If character 2 is not open, timeStopOpened is false whatever
        /// openTimeStop says. Mobile passes both flags to uiEtc; other modes let the left-bottom
        /// background follow the visibility.
        /// </summary>
        public void RefreshShiLingUI()
        {
            bool inDungeon = MapMgr.currentMapType == EMapType.副本;
            bool toriOpened = sceneProxy.OpenData.CheckCharacterOpen(2);
            bool timeStopOpened = !toriOpened ? false : sceneProxy.OpenData.openTimeStop;

            bool isEnableShow = inDungeon && timeStopOpened;

            uiStopTime.Display(isEnableShow);

            if (FTConfig.MobileMode) {
                uiEtc.RefreshTori(toriOpened, timeStopOpened);
            } else {
                DisplayLeftBottomBg(isEnableShow);
            }
        }

        public void PressStopTime(GameObject go)
        {
            FTHelper.FindChildNode(go, "外层/点击").gameObject.SetActive(true);
        }

        /// <summary>
        /// The release hides the pressed highlight. StopTime(true, false) is called only while
        /// FTConfig.stopTimeFlag is false.
        /// </summary>
        public void ReleaseStopTime(GameObject go)
        {
            FTHelper.FindChildNode(go, "外层/点击").gameObject.SetActive(false);
            if (!FTConfig.stopTimeFlag) {
                PlayerService.Instance.StopTime(true, false);
            }
        }

        /// <summary>
        /// Objects named "itemFrame" switch between their "focus" and "normal" children. Every
        /// other object uses the base highlight.
        /// </summary>
        protected override void FocusSprite(GameObject obj, bool isFocus, bool pickOn)
        {
            if (obj.name == "itemFrame") {
                Transform tmpNormal = FTHelper.FindChildNode(obj, "normal");
                FTHelper.FindChildNode(obj, "focus").gameObject.SetActive(isFocus);
                tmpNormal.gameObject.SetActive(!isFocus);
            } else {
                base.FocusSprite(obj, isFocus, pickOn);
            }
        }

        /// <summary>
        /// The battle panel is only toggled in 副本 maps. HP and mission text follow the flag
        /// everywhere.
        /// </summary>
        public void DisplayGameInfo(bool flag) {

            if (FTConfig.MobileMode) uiEtc.Display(flag);

            if (MapMgr.currentMapType == EMapType.副本) DisplayBattle(flag);

            uiRole.DisplayHP(flag);

            uiInfo.DisplayMissionNoAnima(flag);

        }

        /// <summary>
        /// RefreshShiLingUI runs each time, and it decides time-stop visibility from map type and
        /// unlock state alone, not from flag.
        /// </summary>
        private void DisplayBattle(bool flag) {

            this.showBattle = flag;

            if (flag) {
                this.battlePanel.alpha = 1;
            } else {
                this.battlePanel.alpha = 0;
            }

            RefreshShiLingUI();
        }

        /// <summary>
        /// Shows or hides the "LBBg" node and moves RefitPanel's x to 300 when it is shown or 150
        /// when it is hidden. The y offset is left as it is.
        /// </summary>
        private void DisplayLeftBottomBg(bool flag)
        {
            FTHelper.FindChildNode(BattleParent.gameObject, "LBBg").gameObject.SetActive(flag);
            UIAnchor anchor1 = RefitPanel.GetComponent<UIAnchor>();
            Vector2 vec = anchor1.pixelOffset;
            vec.x = flag ? 300 : 150;
            anchor1.pixelOffset = vec;
        }

        /// <summary>
        /// Calls are not merged: a second call during a cooldown starts another coroutine that
        /// writes the same mask.
        /// </summary>
        public void StartDodgeCD(float cdTime)
        {
            if (FTConfig.MobileMode) uiEtc.EnableDodge(false);
            StartCoroutine(IEDodgeCD(cdTime));
        }

        /// <summary>
        /// Fill runs from 1 to 0 over cdTime seconds of scaled time. For example, with cdTime 2 the
        /// fill is 0.75 after 0.5 s. The loop stops before reaching 0, so a final 0 is set after
        /// it. If cdTime is 0 or less, the loop never runs and the fill goes straight to 0.
        /// </summary>
        private IEnumerator IEDodgeCD(float cdTime)
        {
            for (float timeCount = 0.0f; timeCount < cdTime; timeCount += Time.deltaTime)
            {
                SetDodgeFill(Mathf.Lerp(1f, 0f, timeCount / cdTime));
                yield return null;
            }
            SetDodgeFill(0f);
        }

        private void SetDodgeFill(float val)
        {
            if (FTConfig.MobileMode) {
                uiEtc.SetDodgeFill(val);
            }
            this.dodgeMask.fillAmount = val;
        }

        /// <summary>
        /// The same cooldown pattern as the dodge, but it drives the nail-gun mask and, in mobile
        /// mode, the X button.
        /// </summary>
        public void StartXCD(float cdTime)
        {
            if (FTConfig.MobileMode) uiEtc.EnableX(false);
            StartCoroutine(IEXCD(cdTime));
        }

        private IEnumerator IEXCD(float cdTime)
        {
            for (float timeCount = 0.0f; timeCount < cdTime; timeCount += Time.deltaTime)
            {
                SetXFill(Mathf.Lerp(1f, 0f, timeCount / cdTime));
                yield return null;
            }
            SetXFill(0f);
        }

        private void SetXFill(float val)
        {
            if (FTConfig.MobileMode) {
                uiEtc.SetXFill(val);
            }
            this.nailGunMask.fillAmount = val;
        }

        /// <summary>
        /// The mobile Y button gets its own fill coroutine. In every mode StartBulletCD then drives
        /// the shading of the 狙击 slots.
        /// </summary>
        public void RefitBulletCD(float cdTime)
        {
            if (FTConfig.MobileMode) {
                uiEtc.EnableY(false);
                StartCoroutine(IEYCD(cdTime));
            }
            StartBulletCD(cdTime);
        }

        private IEnumerator IEYCD(float cdTime)
        {
            for (float timeCount = 0.0f; timeCount < cdTime; timeCount += Time.deltaTime)
            {
                uiEtc.SetYFill(Mathf.Lerp(1f, 0f, timeCount / cdTime));
                yield return null;
            }
            uiEtc.SetYFill(0f);
        }

        public void DisplayEnegyCollection(bool active) {

            this.enegyCollection.SetActive(active);
        }

        /// <summary>
        /// The float is turned into text with its default ToString, so 2.5 shows as "2.5". The
        /// "Value" child is looked up on every call.
        /// </summary>
        public void RefreshEnegyCollection(float value) {

            FTHelper.FindChildNodeComponent<UILabel>(this.enegyCollection, "Value").text = value + "";
        }

        /// <summary>
        /// Sets the Animator's integer parameter "EMotion" to the enum's int value.
        /// </summary>
        public void PlayNormalMotion(MotionNormal motion)
        {
            animatorGame.SetInteger("EMotion", (int)motion);
        }

        /// <summary>
        /// Like RefreshBulletRefit, but it leaves weaponStyle visibility alone and has no 盾牌改装
        /// case. It expects PlayerService.Instance.Hero to be set.
        /// </summary>
        public void InitBulletRefit()
        {
            Hero hero = PlayerService.Instance.Hero;
            WeaponInfo curBullet = hero.weaponInfoRefit;
            if (curBullet == null) return;

            int curSlot = curBullet.bulletCount;
            int maxSlot = curBullet.bulletCapacity;

            // refitId is cast through int to EItemId. Ids that match no case do nothing.
            switch ((EItemId)(int)hero.info.refitId)
            {
                case EItemId.气动改装:
                    InitRefitQiDongInfo(curBullet.GetAccumurateRate(), maxSlot);
                    break;
                case EItemId.娃娃改装:
                    InitRefitDollInfo(maxSlot);
                    break;
                case EItemId.狙击改装:
                    InitRefitJuJiInfo(curSlot, maxSlot);
                    break;
            }
        }

        /// <summary>
        /// data[0] must be a boxed int (the 1-based doll number) and data[1] a boxed float
        /// (seconds). Unboxing to any other type throws.
        /// </summary>
        public void DollCD(object[] data)
        {
            int dollIndex = (int)data[0];
            float cdTime = (float)data[1];
            StartCoroutine(IEDollCD(dollIndex, cdTime));
        }

        /// <summary>
        /// After the shade empties, the doll is marked usable again and sceneProxy.ResumeBullet is
        /// called for 娃娃.
        /// </summary>
        private IEnumerator IEDollCD(int dollIndex, float cdTime)
        {
            UISprite shade = FTHelper.FindChildNodeComponent<UISprite>(dollArr[dollIndex-1], "shade");

            shade.fillAmount = 1.0f;

            // The loop uses <=, so the last step's ratio can go past 1. Mathf.Lerp clamps that to
            // 0.
            for (float timeCount = 0.0f; timeCount <= cdTime; timeCount += Time.deltaTime)
            {
                shade.fillAmount = Mathf.Lerp(1f, 0f, timeCount / cdTime);
                yield return null;
            }

            shade.fillAmount = 0f;

            Doll doll = GoCacheService.Instance.GetDollByIndex(dollIndex);

            if (doll) doll.usable = true;

            sceneProxy.ResumeBullet(1, (uint)EItemId.娃娃, 1);
        }

        /// <summary>
        /// The tint is chosen from the first entry alone. With {1.0, 0.4}, both shades get
        /// FTConfig.qiDongColor. The array needs at least one entry, and entries past the pool's
        /// size are ignored.
        /// </summary>
        public void QiDongCD(float[] cdTime)
        {
            Color color = cdTime[0] >= 1.0f ? FTConfig.qiDongColor : Color.white;

            for (int i = 0; i < cdTime.Length; i++)
            {
                if (qiDongDic.ContainsKey(i))
                {
                    UISprite shade = FTHelper.FindChildNodeComponent<UISprite>(qiDongDic[i], "shade");
                    shade.fillAmount = cdTime[i];
                    shade.color = color;
                }
            }
        }

        public void ShieldCD(float cdTime)
        {
            StartCoroutine(IEShieldCD(cdTime));
        }

        /// <summary>
        /// Same 1-to-0 fill as the doll cooldown, written to shieldMask. It is not linked to any
        /// weaponStyle entry.
        /// </summary>
        private IEnumerator IEShieldCD(float cdTime)
        {
            this.shieldMask.fillAmount = 1.0f;

            for (float timeCount = 0.0f; timeCount <= cdTime; timeCount += Time.deltaTime)
            {
                this.shieldMask.fillAmount = Mathf.Lerp(1f, 0f, timeCount / cdTime);
                yield return null;
            }

            this.shieldMask.fillAmount = 0f;
        }

        /// <summary>
        /// Every style is hidden first, so none stays visible when Hero or the refit weapon is null
        /// or the refit id is unknown. 盾牌改装 only shows its style and builds no slots.
        /// </summary>
        public void RefreshBulletRefit()
        {
            foreach (GameObject go in weaponStyle)
            {
                go.SetActive(false);
            }

            Hero hero = PlayerService.Instance.Hero;

            if (hero == null) return;

            WeaponInfo curBullet = hero.weaponInfoRefit;

            if (curBullet == null) return;

            int maxSlot = curBullet.bulletCapacity;

            switch ((EItemId)(int)hero.info.refitId)
            {
                case EItemId.气动改装:
                    weaponStyle[0].SetActive(true);
                    InitRefitQiDongInfo(curBullet.GetAccumurateRate(), maxSlot);
                    break;
                case EItemId.娃娃改装:
                    weaponStyle[1].SetActive(true);
                    InitRefitDollInfo(maxSlot);
                    break;
                case EItemId.狙击改装:
                    weaponStyle[2].SetActive(true);
                    InitRefitJuJiInfo(curBullet.bulletCount, maxSlot);
                    break;
                case EItemId.盾牌改装:
                    weaponStyle[3].SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Shows the first bullerNumMax of the three doll slots, clears their shades and
        /// initialises doll i + 1. With a maximum of 2, slots 0 and 1 show and slot 2 hides. The
        /// grid then closes the gap.
        /// </summary>
        private void InitRefitDollInfo(int bullerNumMax)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i >= bullerNumMax) {
                    dollArr[i].SetActive(false);
                } else {
                    dollArr[i].SetActive(true);
                    FTHelper.FindChildNodeComponent<UISprite>(dollArr[i], "shade").fillAmount = 0.0f;
                    GoCacheService.Instance.InitDoll(i + 1);
                }
            }
            weaponStyle[1].GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// First resizes the pool to maxNumber, then picks the shade and cell sizes from mode and
        /// count, and finally shades the slots that are not loaded.
        /// </summary>
        private void InitRefitJuJiInfo(int nowNumber, int maxNumber)
        {
            int jujiCount = jujiDic.Count;

            if (jujiCount < maxNumber)
            {
                for (int i = jujiCount; i < maxNumber; i++)
                {
                    GameObject go = Instantiate(jujiPrefab);
                    go.name = i + "";
                    go.SetActive(true);
                    go.transform.SetParent(jujiGrid.transform);
                    go.transform.localScale = Vector3.one;
                    jujiDic.Add(i, go);
                }
            } else
            {
                for (int i = maxNumber; i < jujiCount; i++)
                {
                    // DestroyImmediate removes the child at once, so jujiGrid.Reposition below no
                    // longer lays it out. Unity's Destroy would wait until the end of the frame.
                    DestroyImmediate(jujiDic[i]);
                    jujiDic.Remove(i);
                }
            }

            Vector2 shadeSize = new Vector2(50, 80);
            Vector2 size = new Vector2(80, 80);
            // Slots per row, assigned to jujiGrid.maxPerLine.
            int hang = 4;
            // Worked example on handheld with maxNumber 6: the > 4 branch gives 25x80 shades and
            // 30x80 cells, with 8 per row.
            if (FTConfig.HandheldMode) {
                hang = 8;
                shadeSize = new Vector2(40, 80);
                size = new Vector2(60, 80);
                if (maxNumber > 16) {
                    shadeSize = new Vector2(15, 40);
                    size = new Vector2(20, 50);
                    hang = 12;
                }  else if (maxNumber > 8) {
                    shadeSize = new Vector2(25, 40);
                    size = new Vector2(30, 50);
                } else if (maxNumber > 4) {
                    shadeSize = new Vector2(25, 80);
                    size = new Vector2(30, 80);
                }
            } else {
                // Worked example on desktop with maxNumber 10: the > 8 branch applies, so shades
                // are 15x40, cells are 22x50 and there are 8 per row.
                if (maxNumber > 16) {
                    shadeSize = new Vector2(10, 40);
                    size = new Vector2(14, 50);
                    hang = 12;
                } else if (maxNumber > 8) {
                    shadeSize = new Vector2(15, 40);
                    size = new Vector2(22, 50);
                    hang = 8;
                } else if (maxNumber > 4) {
                    shadeSize = new Vector2(25, 40);
                    size = new Vector2(40, 50);
                } else if (maxNumber > 2) {
                    shadeSize = new Vector2(30, 80);
                    size = new Vector2(40, 80);
                }
            }

            jujiGrid.maxPerLine = hang;
            jujiGrid.cellWidth = size.x;
            jujiGrid.cellHeight = size.y;
            jujiGrid.Reposition();

            for (int i = 0; i < maxNumber; i++)
            {
                // Slots below nowNumber are loaded and get fill 0; the rest get 1. With now 3 and
                // max 5, slots 0 to 2 are clear and slots 3 and 4 are shaded.
                float qd = i < nowNumber ? 0 : 1;
                UISprite mask = jujiDic[i].GetComponent<UISprite>();
                mask.width = (int)shadeSize.x;
                mask.height = (int)shadeSize.y;
                UISprite shade = FTHelper.FindChildNodeComponent<UISprite>(jujiDic[i], "shade");
                shade.width = (int)shadeSize.x;
                shade.height = (int)shadeSize.y;
                shade.fillAmount = qd;
            }
        }

        /// <summary>
        /// Resizes the pool the same way as the 狙击 slots, then applies the fills and tint through
        /// QiDongCD.
        /// </summary>
        private void InitRefitQiDongInfo(float[] cd, int maxNumber)
        {
            int qiDongCount = qiDongDic.Count;

            if (qiDongCount < maxNumber)
            {
                for (int i = qiDongCount; i < maxNumber; i++)
                {
                    GameObject go = Instantiate(qiDongPrefab);
                    go.name = i + "";
                    go.SetActive(true);
                    go.transform.SetParent(qiDongGrid.transform);
                    go.transform.localScale = Vector3.one;
                    qiDongDic.Add(i, go);
                }
            } else
            {
                for (int i = maxNumber; i < qiDongCount; i++)
                {
                    DestroyImmediate(qiDongDic[i]);
                    qiDongDic.Remove(i);
                }
            }

            qiDongGrid.Reposition();

            QiDongCD(cd);
        }

        /// <summary>
        /// Holds the running bullet cooldown so StartBulletCD can stop it. Only one runs at a time,
        /// and a new call starts over from 1.
        /// </summary>
        private Coroutine bulletCD = null;

        public void StartBulletCD(float cdTime)
        {
            if (bulletCD != null) StopCoroutine(bulletCD);
            bulletCD = StartCoroutine(IEBulletCD(cdTime));
        }

        private IEnumerator IEBulletCD(float cdTime)
        {
            for (float timeCount = 0.0f; timeCount < cdTime; timeCount += Time.deltaTime)
            {
                SetBulletCD(Mathf.Lerp(1f, 0f, timeCount / cdTime));
                yield return null;
            }
            SetBulletCD(0f);
        }

        /// <summary>
        /// The switch uses the weapon's item id, not refitId. Only 狙击 is handled, and it shades
        /// only the empty slots (index &gt;= bulletCount), reading bulletCount again on each call.
        /// Loaded slots are left as they are.
        /// </summary>
        private void SetBulletCD(float val)
        {
            Hero hero = PlayerService.Instance.Hero;

            if (hero == null) return;

            WeaponInfo curBullet = hero.weaponInfoRefit;

            if (curBullet == null) return;

            switch (curBullet.weaponItemId)
            {
                case (uint)EItemId.狙击:
                    int qingdanCount = curBullet.bulletCount;
                    for (int i = 0; i < jujiDic.Count; i++) {
                        if (i >= qingdanCount) {
                            FTHelper.FindChildNodeComponent<UISprite>(jujiDic[i], "shade").fillAmount = val;
                        }
                    }
                    break;
                case (uint)EItemId.气动:
                    break;
            }
        }

        // 屏幕遮罩
        public void MaskMgr(params object[] data) {

            // data holds a bool show flag, an EMaskTyple and a float pulse speed, in that order. A
            // known mask is just switched on or off, and its speed is updated only when showing.
            bool flag = (bool)data[0];
            EMaskTyple maskTyple = (EMaskTyple)data[1];
            float speedIndex = (float)data[2];
            bool isContain = false;

            if (maskInfoDic.ContainsKey(maskTyple)) {
                isContain = true;
                MaskInfo info = maskInfoDic[maskTyple];
                info.mask.gameObject.SetActive(flag);
                if (flag) info.speed = speedIndex;
            }

            // Hiding a mask that has no entry does nothing. Showing a new one creates its entry
            // and starts the pulse.
            if (flag && !isContain) {
                MaskInfo info = new MaskInfo(maskTexture[(int)maskTyple], maskTyple, speedIndex);
                info.mask.gameObject.SetActive(true);
                maskInfoDic.Add(maskTyple, info);
                StartCoroutine(MaskEffect(info));
            }

            // The low-HP mask also controls a looping sound: clip 1 at full volume is created
            // once, then paused and unpaused on later calls.
            if (maskTyple == EMaskTyple.血量低) {
                if (flag) {
                    if (lowHpAudio == null) {
                        lowHpAudio = AudioSystem.Get().PlayClipByVolumePercent(1, 1.0f, true, EAudioType.音效, -1f);
                    } else {
                        lowHpAudio.UnPause();
                    }
                } else {
                    if (lowHpAudio != null) {
                        lowHpAudio.Pause();
                    }
                }
            }

        }
        /// <summary>
        /// Alpha pulses as a triangle wave driven by wave = timeCount * speed: it rises from
        /// alphaMin to 1 while wave goes 0 to 0.5 and falls back by 1, then starts again. At speed
        /// 2, peak alpha comes at 0.25 s and the cycle ends at 0.5 s. A speed of 0 holds the alpha
        /// at alphaMin.
        /// </summary>
        private IEnumerator MaskEffect(MaskInfo maskInfo) {
            float timeCount = 0;
            float time_max = 0.5f;
            UITexture tmpTexture = maskInfo.mask;
            Color col = tmpTexture.color;
            tmpTexture.color = new Color(col.r, col.g, col.b, 0);
            float tmpAlpha = 0;
            float wave = 0;
            // The 倒计时 mask never fades below 0.3 alpha. All the others fade to 0.
            float alphaMin = maskInfo.eMaskTyple == EMaskTyple.倒计时 ? 0.3f : 0f;
            // The loop ends after the mask is deactivated through MaskMgr. Removing the entry
            // afterwards lets the next show create a new entry and coroutine.
            while (tmpTexture.gameObject.activeSelf) {
                wave = timeCount * maskInfo.speed;
                if (wave >= time_max * 2) {
                    timeCount = 0;
                }

                if (wave <= time_max) {
                    tmpAlpha = Mathf.Lerp(alphaMin, 1, wave / time_max);
                } else {
                    tmpAlpha = Mathf.Lerp(1, alphaMin, (wave - time_max) / time_max);
                }
                tmpTexture.color = new Color(col.r, col.g, col.b, tmpAlpha);
                yield return null;
                timeCount += Time.deltaTime;
            }
            maskInfoDic.Remove(maskInfo.eMaskTyple);
        }

    }
}
