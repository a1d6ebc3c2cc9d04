/*
 * Drives the in-game HUD for up to three party members: HP bars with a lagging shadow bar, level
 * labels, the time-soul gas gauge and state text, buff icons, timed murmur bubbles, and level-up
 * attribute tips. The arrays roleHP, roleHPLabel, roleHPShadow and roleLevel all share one index
 * order: 0 is the time soul, 1 the hero and 2 the teammate. Init must run first, because it
 * resolves the child transforms and the buff template that the later methods use. Each HP and
 * shadow slider keeps its own coroutine handle, so a new refresh stops the running animation
 * before starting the next. Buff icons are named after their buff so that later remove, extend and
 * enable calls can find them again by name.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    /// <summary>
    /// UI面板-游戏 血条能源等显示
    /// </summary>
    public class UIGameRole : MonoBehaviour
    {
        private SceneProxy sceneProxy;
        private UIGame uiGame;

        /// <summary>
        /// Root of the HP group. Init resolves it together with the three per-role containers
        /// below, and DisplayHP toggles it as a whole.
        /// </summary>
        private Transform hpParent;//hp
        private Transform heroHpTrans;
        private Transform shiLingHpTrans;
        private Transform teammateHpTrans;
        /// <summary>
        /// 置顶标记
        /// </summary>
        public GameObject iconTop;
        /// <summary>
        /// 头像动画列表 0-山月/白貂 1-丛雨 2-林
        /// </summary>
        public GameObject[] IconToly;
        /// <summary>
        /// (玩家1)时灵，(玩家2)玩家 0-时灵基础，1-玩家，2-(玩家3)同伴
        /// </summary>
        public Slider[] roleHP;
        /// <summary>
        /// (玩家1)时灵，(玩家2)玩家 0-时灵基础，1-玩家，2-(玩家3)同伴
        /// </summary>
        public UILabel[] roleHPLabel;
        /// <summary>
        /// 掉血UI渐变 0-时灵 1-玩家 2-同伴
        /// </summary>
        public Slider[] roleHPShadow;
        /// <summary>
        /// (玩家1)时灵，(玩家2)玩家 0-时灵，1-玩家，2-(玩家3)同伴
        /// </summary>
        public UILabel[] roleLevel;
        /// <summary>
        /// 状态 0-浮空 1-跪地 2-倒地
        /// </summary>
        public UILabel statusTori;
        /// <summary>
        /// 气槽
        /// </summary>
        public Slider gasSlider;
        /// <summary>
        /// 气槽后面的时灵技能
        /// </summary>
        public GameObject gasGo;
        /// <summary>
        /// 小刀槽
        /// </summary>
        public KnifeSlider knifeSlider;
        public GameObject knifeGo;

        /// <summary>
        /// buff的父物体
        /// </summary>
        public Transform buffParent;
        /// <summary>
        /// Inactive prefab instance that HandleCreateBuff clones for each buff icon.
        /// </summary>
        private GameObject buffTemplate;
        // buff槽
        private Transform buffShiLing;
        private Transform buffHero;
        private Transform buffTeammate;

        /// <summary>
        /// 自语UI
        /// </summary>
        public Transform murParent;
        public GameObject murGo;
        public GameObject murPos;
        /// <summary>
        /// The murmur coroutine that is currently running or last started. Murmur uses it to stop
        /// the previous bubble before it shows a new one.
        /// </summary>
        private IEnumerator IEmur = null;

        /// <summary>
        /// 升级提示的物体
        /// </summary>
        public GameObject levelup;
        /// <summary>
        /// 升级提示-人物属性
        /// </summary>
        private Transform attributeUpHeroParent;
        /// <summary>
        /// 升级提示-时灵属性
        /// </summary>
        private Transform attributeUpShiLingParent;
        private GameObject attributeUpTemplate;

        /// <summary>
        /// Running fill-bar animations, one per role. They are stopped before each refresh so two
        /// Lerps never write to the same slider.
        /// </summary>
        private Coroutine heroHpCoroutine;
        private Coroutine shiLingHpCoroutine;
        private Coroutine teammateHpCoroutine;

        /// <summary>
        /// Running shadow-bar animations, one per role. A refresh stops the old one for the same
        /// reason as the fill-bar handles.
        /// </summary>
        private Coroutine heroHpShadowCoroutine;
        private Coroutine shiLingHpShadowCoroutine;
        private Coroutine teammateHpShadowCoroutine;

        /// <summary>
        /// Last state shown in statusTori. RefreshToriState compares against it so the label is
        /// rewritten only when the state changes.
        /// </summary>
        public EToriState currentToriState;

        /// <summary>
        /// Accumulates formatted tip strings from CheckAttributeUp, for example
        /// "&lt;role&gt;攻击力+5".
        /// </summary>
        private List<string> attributeUpTips = new List<string>();//等级提示

        #region HP
        /// <summary>
        /// Must be called before any other method, since every later lookup depends on the
        /// transforms found here.
        /// </summary>
        public void Init(UIGame _uiGame)
        {
            uiGame = _uiGame;
            sceneProxy = Stars.Game.Get().RetrieveProxy(typeof(SceneProxy).Name) as SceneProxy;

            // Child names such as "Hp", "Hero" and "shiLing" must match the prefab hierarchy
            // exactly. A missing node would make the later .gameObject accesses fail.
            hpParent = FTHelper.FindChildNode(gameObject, "Hp");
            heroHpTrans = FTHelper.FindChildNode(hpParent.gameObject, "Hero");
            shiLingHpTrans = FTHelper.FindChildNode(hpParent.gameObject, "ShiLing");
            teammateHpTrans = FTHelper.FindChildNode(hpParent.gameObject, "Teammate");

            buffShiLing = FTHelper.FindChildNode(buffParent.gameObject, "shiLing");
            buffHero = FTHelper.FindChildNode(buffParent.gameObject, "hero");
            buffTeammate = FTHelper.FindChildNode(buffParent.gameObject, "teammate");
            // The buff template is loaded inactive under buffParent, so it does not appear as an
            // icon itself.
            buffTemplate = Stars.ResourceMgr.GetGameObject("Prefabs\\UI\\BuffItem.prefab", buffParent, "BuffTemplate", false);

            attributeUpHeroParent = FTHelper.FindChildNode(levelup, "ListHero");
            attributeUpShiLingParent = FTHelper.FindChildNode(levelup, "ListShiLing");
            attributeUpTemplate = FTHelper.FindChildNode(levelup, "Item").gameObject;

            // Starts with the HP group hidden until a caller explicitly asks for it to be shown.
            DisplayHP(false);
        }

        /// <summary>
        /// Depends on hpParent, so it must follow Init. It rescales the HP group and moves its
        /// anchor horizontally.
        /// </summary>
        public void InitSmallScreen()
        {
            FTConfig.SetGoScale(hpParent);
            UIAnchor anchor = hpParent.GetComponent<UIAnchor>();
            var offset = anchor.pixelOffset;
            // The x offset is a fixed 220 plus whatever FTConfig derives from 430 for the current
            // scale.
            offset.x = 220 + FTConfig.GetScaleOffsetX(430f);
            anchor.pixelOffset = offset;
        }

        /// <summary>
        /// Passing false always hides the group. Passing true shows it only if a hero exists. In
        /// the main-city map it is additionally hidden while a dialog is open or while hero HP is
        /// above 30%. For example, 0.5 is hidden and 0.2 is shown. The hero's name label is
        /// refreshed even when the group ends up hidden.
        /// </summary>
        public void DisplayHP(bool flag)
        {
            bool isDisplay = true;
            if (flag)
            {
                Hero hero = PlayerService.Instance.Hero;
                if (hero == null)
                {
                    isDisplay = false;
                }
                else
                {
                    DisplayPlayerHp(hero, heroHpTrans);
                    // Outside the main city, the group is shown whenever a hero exists, whatever
                    // its HP.
                    if (MapMgr.currentMapType == EMapType.主城)
                    {
                        if (UIService.IsDialogOpen)
                        {
                            isDisplay = false;
                        }
                        else if (hero.GetHpRate() > 0.3f)
                        {
                            isDisplay = false;
                        }
                    }
                }
            }
            else
            {
                isDisplay = false;
            }
            // The time-soul and teammate entries are refreshed only when the group is visible.
            hpParent.gameObject.SetActive(isDisplay);
            if (isDisplay)
            {
                DisplayPlayerHp(PlayerService.Instance.ShiLing, shiLingHpTrans);
                DisplayPlayerHp(PlayerService.Instance.Teammate, teammateHpTrans);
            }
        }

        /// <summary>
        /// 显示人物血条
        /// </summary>
        private void DisplayPlayerHp(Player player, Transform hpTrans)
        {
            // A present player gets full scale and its localized, bold name. A missing one is
            // scaled to zero, so its slot stays in the hierarchy but is not drawn.
            if (player)
            {
                hpTrans.localScale = Vector3.one;
                var chrName = LocalizationService.GetCharacterName(TableService.GetCharacterTable((uint)player.playerId));
                FTHelper.FindChildNodeComponent<UILabel>(hpTrans.gameObject, "名称").text = chrName.BoldText();
            }
            else
            {
                // Scaling to zero hides the slot without deactivating the object or its children.
                hpTrans.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// 刷新人物等级显示
        /// </summary>
        public void RefreshLevel(int characterId)
        {
            // The character id picks the level label: hero goes to index 1, time soul to 0 and
            // teammate to 2. The time-soul and teammate branches do nothing when that player is
            // absent.
            if (characterId.IsHero())
            {
                roleLevel[1].text = (PlayerService.Instance.Hero.info.attr.Level.ToString() ?? "").BoldText();
            }
            else if (characterId.IsTimeSoul())
            {
                ShiLing shiLing = PlayerService.Instance.ShiLing;
                if (shiLing)
                {
                    roleLevel[0].text = (shiLing.info.attr.Level.ToString() ?? "").BoldText();
                }
            }
            else if (characterId.IsTeammate())
            {
                Player teammate = PlayerService.Instance.Teammate;
                if (teammate)
                {
                    roleLevel[2].text = (teammate.info.attr.Level.ToString() ?? "").BoldText();
                }
            }
            // After a level change, the HP display is re-evaluated unless the role panel is
            // currently open.
            if (!Stars.SingletonMonoBehaviour<UIService>.Instance.IsOpened(UIName.UIRole))
                DisplayHP(true);
        }

        /// <summary>
        /// 血量条伴随血量变化的动态效果
        /// </summary>
        private IEnumerator HpChange(int i, float targetAmount)
        {
            // Eases the bar toward the target over 0.1 s of frame time. For example, going from
            // 1.0 to 0.6, the bar shows 0.8 at 0.05 s.
            var startAmount = roleHP[i].value;
            for (var timeCount = 0.0f; timeCount < 0.1f; timeCount += Time.deltaTime)
            {
                roleHP[i].value = Mathf.Lerp(startAmount, targetAmount, timeCount / 0.1f);
                yield return null;
            }
            // Snaps to the exact target, because the loop exits before timeCount/0.1 reaches 1.
            roleHP[i].value = targetAmount;
        }

        /// <summary>
        /// 刷新血量条显示 渐变动画
        /// </summary>
        private IEnumerator HpShadowchange(int i, float targetAmount)
        {
            // Same easing as HpChange but over 1 s, so the shadow trails the fill bar and shows
            // the HP just lost.
            var startAmount = roleHPShadow[i].value;
            for (var timeCount = 0.0f; timeCount < 1f; timeCount += Time.deltaTime)
            {
                roleHPShadow[i].value = Mathf.Lerp(startAmount, targetAmount, timeCount / 1f);
                yield return null;
            }
            roleHPShadow[i].value = targetAmount;
        }

        /// <summary>
        /// Reads PlayerService.Instance.Hero without a null check, so it assumes a hero exists.
        /// </summary>
        public void RefreshHPHero()
        {
            if (heroHpCoroutine != null)
            {
                StopCoroutine(heroHpCoroutine);
            }
            if (heroHpShadowCoroutine != null)
            {
                StopCoroutine(heroHpShadowCoroutine);
            }
            Hero hero = PlayerService.Instance.Hero;
            var nowHp = hero.info.attr;
            float hpRate = hero.GetHpRate();
            // A negative HP is shown as 0, so overkill damage never prints a minus value.
            roleHPLabel[1].text = (nowHp.HP > 0 ? nowHp.HP : 0).ToString().BoldText();
            heroHpCoroutine = StartCoroutine(HpChange(1, hpRate));
            // When healing, the shadow jumps straight up to the new rate, so it never sits below
            // the fill. When taking damage, it slides down over 1 s. For example, if the shadow is
            // at 0.8 and HP drops to 0.5, the shadow eases from 0.8 to 0.5 while the fill reaches
            // 0.5 in 0.1 s.
            if (hpRate > roleHPShadow[1].value)
            {
                roleHPShadow[1].value = hpRate;
            }
            else
            {
                heroHpShadowCoroutine = StartCoroutine(HpShadowchange(1, hpRate));
            }
        }

        /// <summary>
        /// 刷新时灵血条
        /// </summary>
        public void RefreshHPTori()
        {
            if (shiLingHpCoroutine != null)
            {
                StopCoroutine(shiLingHpCoroutine);
            }
            if (shiLingHpShadowCoroutine != null)
            {
                StopCoroutine(shiLingHpShadowCoroutine);
            }
            Player shiLing = PlayerService.Instance.ShiLing;
            // Unlike the hero path, this skips everything when no time soul exists, leaving the
            // bar untouched.
            if (shiLing != null)
            {
                var nowHp = shiLing.info.attr;
                float hpRate = shiLing.GetHpRate();
                roleHPLabel[0].text = (nowHp.HP > 0 ? nowHp.HP : 0).ToString().BoldText();
                shiLingHpCoroutine = StartCoroutine(HpChange(0, hpRate));
                if (hpRate > roleHPShadow[0].value)
                {
                    roleHPShadow[0].value = hpRate;
                }
                else
                {
                    shiLingHpShadowCoroutine = StartCoroutine(HpShadowchange(0, hpRate));
                }
            }
        }

        /// <summary>
        /// 刷新同伴血条
        /// </summary>
        public void RefreshHPTeammate()
        {
            // Uses index 2 and expects the teammate to be present, since it is read without a
            // check.
            if (teammateHpCoroutine != null)
            {
                StopCoroutine(teammateHpCoroutine);
            }
            if (teammateHpShadowCoroutine != null)
            {
                StopCoroutine(teammateHpShadowCoroutine);
            }
            Player player = PlayerService.Instance.Teammate;
            var nowHp = player.info.attr;
            float hpRate = player.GetHpRate();
            roleHPLabel[2].text = (nowHp.HP > 0 ? nowHp.HP : 0).ToString().BoldText();
            teammateHpCoroutine = StartCoroutine(HpChange(2, hpRate));
            if (hpRate > roleHPShadow[2].value)
            {
                roleHPShadow[2].value = hpRate;
            }
            else
            {
                teammateHpShadowCoroutine = StartCoroutine(HpShadowchange(2, hpRate));
            }
        }
        #endregion

        #region Shiling gas and skill

        /// <summary>
        /// Tints the gas bar's "Fill" image for the two listed time souls. Any other id leaves the
        /// current color unchanged.
        /// </summary>
        public void DisplayShiLingSkill(EPlayerId shiLingId)
        {
            switch (shiLingId)
            {
                case EPlayerId.红莲:
                    FTHelper.FindChildNodeComponent<UnityEngine.UI.Image>(gasGo, "Fill").color = new UnityEngine.Color(1f, 0.4862745f, 0.4862745f, 1);
                    break;
                case EPlayerId.浮叶:
                    FTHelper.FindChildNodeComponent<UnityEngine.UI.Image>(gasGo, "Fill").color = new UnityEngine.Color(0.4235295f, 0.7686275f, 0.2196078f, 1);
                    break;
            }
        }

        /// <summary>
        /// Starts a 0.1 s ease of the gas slider toward the time soul's gas rate. Nothing happens
        /// when there is no time soul.
        /// </summary>
        public void RefreshGas()
        {
            ShiLing shiLing = PlayerService.Instance.ShiLing;
            if (shiLing != null)
            {
                StartCoroutine(IEGasChange(shiLing.GetGasRate()));
            }
        }

        /// <summary>
        /// 刷新时灵气槽 渐变动画
        /// </summary>
        private IEnumerator IEGasChange(float targetAmount)
        {
            var startAmount = gasSlider.value;
            for (var timeCount = 0.0f; timeCount < 0.1f; timeCount += Time.deltaTime)
            {
                gasSlider.value = Mathf.Lerp(startAmount, targetAmount, timeCount / 0.1f);
                yield return null;
            }
            gasSlider.value = targetAmount;
        }

        /// <summary>
        /// 刷新时灵的状态
        /// </summary>
        public void RefreshToriState(EToriState toriState, bool forceUpdate = false)
        {
            // forceUpdate lets the caller redraw the label even when the state is unchanged.
            if (forceUpdate || currentToriState != toriState)
            {
                currentToriState = toriState;
                var stateName = "";
                // None clears the label. Every other state picks a localized text by adding 300 to
                // its enum value, so a state with value 2 reads EUIText 302.
                if (toriState != EToriState.None)
                    stateName = LocalizationService.GetUIText((EUIText)((int)toriState + 300)).BoldText();
                statusTori.text = stateName;
            }
        }

        #endregion

        #region Buff

        /// <summary>
        /// Rebuilds all icons for one character: it clears the character's buff container, then
        /// creates an icon for each buff in every group of its buff dictionary, with no attacker.
        /// </summary>
        public void RefreshBuff(int characterId)
        {
            var buffParent = GetBuffParent(characterId);
            // The old icons are cleared before the new ones are created, so the container holds
            // only the current buff set.
            FTHelper.DestroyChildrenImmediate(buffParent);
            var roleCharacter = PlayerService.Instance.GetPlayer((EPlayerId)characterId);
            foreach (var buffGroup in roleCharacter.info.buffDic.Values)
            {
                foreach (var buffInfo in buffGroup.Values)
                {
                    HandleCreateBuff(buffInfo, buffParent, roleCharacter.info, roleCharacter, null);
                }
            }
        }
        /// <summary>
        /// Adds a single icon without touching the existing ones. The attacker is passed on to
        /// UIBuff.Init.
        /// </summary>
        public void CreateBuff(BuffInfo buffInfo, int characterId, Character attacker)
        {
            var roleCharacter = PlayerService.Instance.GetPlayer((EPlayerId)characterId);
            var buffParent = GetBuffParent(characterId);
            HandleCreateBuff(buffInfo, buffParent, roleCharacter.info, roleCharacter, attacker);
        }

        private void HandleCreateBuff(BuffInfo buffInfo, Transform buffParent, RoleInfo roleInfo, RoleCharacter roleCharacter, Character attacker)
        {
            GameObject go = Instantiate(buffTemplate);
            // The name comes from buffInfo.goName, which is the key that RemoveBuff, ExtendBuff
            // and EnableBuff search by.
            go.name = buffInfo.goName;
            go.transform.SetParent(buffParent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            // The grid is repositioned right after parenting, so the new icon takes its place in
            // the layout.
            buffParent.GetComponent<UIGrid>().Reposition();
            var uIBuff = go.AddComponent<UIBuff>();
            uIBuff.Init(buffInfo, roleInfo, roleCharacter, attacker);
        }

        /// <summary>
        /// 移除Buff
        /// </summary>
        /// <param name="data"></param>
        public void RemoveBuff(object[] data)
        {
            // data layout: [0] is the buff object name as a string, [1] is the character id as a
            // boxed int. A wrong boxed type throws InvalidCastException.
            string buffName = (string)data[0];
            int characterId = (int)data[1];
            Transform buffParent = GetBuffParent(characterId);
            Transform buff = FTHelper.FindChildNode(buffParent.gameObject, buffName);
            if (buff)
            {
                // Destroy only takes effect at the end of the frame, so the icon is deactivated
                // first. This lets the Reposition in the same frame lay out the remaining icons
                // without it.
                buff.gameObject.SetActive(false);
                Destroy(buff.gameObject);
                buffParent.GetComponent<UIGrid>().Reposition();
            }
        }

        /// <summary>
        /// 延长Buff
        /// </summary>
        /// <param name="data"></param>
        public void ExtendBuff(object[] data)
        {
            string buffName = (string)data[0];
            int characterId = (int)data[1];
            Transform parent = GetBuffParent(characterId);
            // Assumes the named icon exists and carries UIBuff. It restarts that buff's timer.
            var buff = FTHelper.FindChildNode(parent.gameObject, buffName).GetComponent<UIBuff>();
            buff.ResetTime();
        }

        /// <summary>
        /// 控制Buff亮灭
        /// </summary>
        /// <param name="data"></param>
        public void EnableBuff(object[] data)
        {
            string buffName = (string)data[0];
            int characterId = (int)data[1];
            // data[2] must be a boxed bool. It is forwarded to SetMask to turn the icon's mask on
            // or off.
            bool enable = (bool)data[2];
            Transform parent = GetBuffParent(characterId);
            var buff = FTHelper.FindChildNode(parent.gameObject, buffName).GetComponent<UIBuff>();
            buff.SetMask(enable);
        }

        /// <summary>
        /// Maps a character id to its buff container through the IsHero, IsTimeSoul and IsTeammate
        /// checks, tested in that order.
        /// </summary>
        private Transform GetBuffParent(int characterId)
        {
            if (characterId.IsHero())
            {
                return buffHero;
            }
            if (characterId.IsTimeSoul())
            {
                return buffShiLing;
            }
            if (characterId.IsTeammate())
            {
                return buffTeammate;
            }
            // Any other id gives null, and callers then fail when they dereference the container.
            return null;
        }
        #endregion

        #region Murmur
        /// <summary>
        /// 自语
        /// </summary>
        public void Murmur(object[] data)
        {
            // data[0] is the MurmurInfo and data[1] the display time, which must be a boxed float,
            // not a double or int.
            MurmurInfo murmurInfo = (MurmurInfo)data[0];
            // Only one bubble is shown at a time: the previous coroutine is stopped and everything
            // under murPos is destroyed before the new one starts.
            if (IEmur != null)
            {
                StopCoroutine(IEmur);
                foreach (Transform go in murPos.transform)
                {
                    Destroy(go.gameObject);
                }
            }

            Debug.Log("立绘自语：" + murmurInfo.content);
            // The handle is stored so that the next Murmur call can stop this one.
            IEmur = PlayMur(murmurInfo, (float)data[1]);
            StartCoroutine(IEmur);
        }
        private IEnumerator PlayMur(MurmurInfo murmurInfo, float audioTime)
        {
            var murmur = Instantiate(murGo);
            murmur.transform.SetParent(murPos.transform);
            murmur.transform.localScale = Vector3.one * 0.8f;
            murmur.transform.localPosition = Vector3.zero;
            murmur.SetActive(true);
            var mytexture = FTHelper.FindChildNode(murmur, "Role").GetComponent<UITexture>();
            // The portrait path is built from the current time-soul id and the murmur's
            // expression, under Texture\自语立绘.
            string fileName = $"{sceneProxy.saveData.currentShiLingId}\\{murmurInfo.characterExpress}.png";
            // When the audit setting is on and the current time soul is 红莲, a fixed alternate
            // image is loaded instead.
            if (FTConfig.setupConfig.forAudit && sceneProxy.saveData.currentShiLingId == EPlayerId.红莲)
            {
                fileName = "红莲过审.png";
            }
            mytexture.mainTexture = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute("Texture\\自语立绘\\" + fileName);
            var tempText = murmurInfo.content;
            var length = tempText.Length;
            // The frame is chosen by text length: more than 19 characters uses Frame3, 13–19 uses
            // Frame2, and up to 12 uses Frame1. For example, 15 characters goes into Frame2.
            if (length > 19)
            {
                FTHelper.FindChildNode(murmur, "Frame3").gameObject.SetActive(true);
                FTHelper.FindChildNode(murmur, "Frame3/Label").GetComponent<UILabel>().text = tempText;
            }
            else if (length > 12)
            {
                FTHelper.FindChildNode(murmur, "Frame2").gameObject.SetActive(true);
                FTHelper.FindChildNode(murmur, "Frame2/Label").GetComponent<UILabel>().text = tempText;
            }
            else
            {
                FTHelper.FindChildNode(murmur, "Frame1").gameObject.SetActive(true);
                FTHelper.FindChildNode(murmur, "Frame1/Label").GetComponent<UILabel>().text = tempText;
            }
            // The bubble stays for audioTime through the timer service's wait, then is destroyed.
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(audioTime);
            Destroy(murmur);
        }
        #endregion

        #region Attribute Up
        /// <summary>
        /// 检查角色属性变化，生成提示
        /// </summary>
        private void CheckAttributeUp(EPlayerId character, PlayerLevelTable last, PlayerLevelTable now, Transform attributeParent)
        {
            // Adds one tip for each stat that rose between the two level rows, with the
            // difference. For example, hp going from 100 to 120 adds "<character>血量+20". Stats
            // that stayed the same or fell add nothing.
            if (now.hp > last.hp)
            {
                attributeUpTips.Add(character + "血量+" + (now.hp - last.hp));
            }
            if (now.moveSpeed > last.moveSpeed)
            {
                attributeUpTips.Add(character + "移动速度+" + (now.moveSpeed - last.moveSpeed));
            }
            if (now.atk > last.atk)
            {
                attributeUpTips.Add(character + "攻击力+" + (now.atk - last.atk));
            }
            if (now.shield > last.shield)
            {
                attributeUpTips.Add(character + "护盾+" + (now.shield - last.shield));
            }
            if (now.toughness > last.toughness)
            {
                attributeUpTips.Add(character + "韧性+" + (now.toughness - last.toughness));
            }
            if (now.def > last.def)
            {
                attributeUpTips.Add(character + "减伤+" + (now.def - last.def));
            }
            if (now.gas > last.gas)
            {
                attributeUpTips.Add(character + "气槽+" + (now.gas - last.gas));
            }
            // Skill points use the new row's own value rather than a difference, so any positive
            // value adds a tip.
            if (now.skillPoint > 0)
            {
                attributeUpTips.Add(character + "技能点+" + now.skillPoint);
            }
        }

        /// <summary>
        /// 生成一条属性提示
        /// </summary>
        private void CreateAttributeUp(string attributeName, Transform attributeParent)
        {
            // Clones the tip template under the given list parent and writes the bold text into
            // its "Label" child.
            GameObject go = Instantiate(attributeUpTemplate);
            go.transform.SetParent(attributeParent);
            go.transform.localScale = Vector3.one;
            FTHelper.FindChildNodeComponent<UILabel>(go, "Label").text = attributeName.BoldText();
            go.SetActive(true);
        }

        /// <summary>
        /// 更新协程
        /// </summary>
        private IEnumerator Level_Up()
        {
            // Keeps the level-up panel visible for 4 s of scaled time, then hides it.
            yield return new WaitForSeconds(4);
            levelup.gameObject.SetActive(false);
        }
        #endregion
    }
}
