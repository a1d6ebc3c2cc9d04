/*
 * Boss HUD that shows the boss's name and level, forwards HP and shield ratios to an
 * HPShieldSlider, and keeps a grid of buff icons. Init must get the Boss as data[0] and creates
 * the mediator before base.Init. UIBossMediator calls the update methods when boss notifications
 * arrive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    /// <summary>
    /// boss界面
    /// </summary>
    public class UIBoss : UIBase
    {
        public UISprite HP;
        public UISprite shield;
        public UISprite HPoverdo;

        public Transform list;

        public HPShieldSlider hPShieldSlider;

        public Text nameText;
        public Text lvText;

        /// <summary>
        /// Buff icons keyed by buffInfo.goName. CreateBuff uses Add, so a repeated name throws,
        /// while ExtendBuff and DestroyBuff ignore unknown names.
        /// </summary>
        private Dictionary<string, GameObject> buffGoDic = new Dictionary<string, GameObject>();
        private Boss boss;

        private GameObject buffTemplate;

        private bool setLevel;
        
        /// <summary>
        /// While set, DisplayUI keeps the HUD hidden even when asked to show it.
        /// </summary>
        public bool forceHideFlag { get; set; }
        public override void Init(params object[] data)
        {
            CurMediator = new UIBossMediator("UIBossMediator", this);
            base.Init(data);

            boss = (Boss)data[0];
            CharacterTable characterTable=TableService.GetCharacterTable((uint) boss.CharacterId);
            nameText.text = LocalizationService.GetCharacterName(characterTable);
            Font font=Stars.SingletonMonoBehaviour<LocalizationService>.Instance.GetFont(EFontType.UI);
            nameText.font = font;
            lvText.font = font;

            // Template loaded under list's parent; CreateBuff clones it into list.
            buffTemplate = Stars.ResourceMgr.GetGameObject("Prefabs\\UI\\BuffItem.prefab", this.list.parent, "BuffTemplate");
            if (UIService.IsDialogOpen)
            {
                DisplayUI(false);
            }
        }
        public void DisplayUI(bool flag)
        {
            // Shows or hides the HUD by scaling it to one or zero rather than deactivating it.
            Vector3 scale = flag && !forceHideFlag ? Vector3.one : Vector3.zero;
            transform.localScale = scale;
        }

        public void UpdateHP(float BossHP)
        {
            if (!setLevel) //资源危机，临时解决方案，boss水平变化不大
            {
                lvText.text = "Lv" + boss.info.attr.Level;
            }
            hPShieldSlider.UpdateHPValue(BossHP);
        }

        public void UpdateHpDelay(float ratio)
        {
            hPShieldSlider.ReduceHpDelay(ratio);
        }

        IEnumerator HpDelay(float ratio)
        {
            float ratioBegin = HPoverdo.fillAmount;
            float clipTime = 0.5f;
            for (float timeCount = 0; timeCount < clipTime; timeCount += Time.deltaTime)
            {
                HPoverdo.fillAmount = Mathf.Lerp(ratioBegin, ratio, timeCount / clipTime);
                yield return null;
            }
        }
        public void UpdateShield(float shieldHP)
        {
            hPShieldSlider.UpdateShieldValue(shieldHP);
            hPShieldSlider.ReduceShieldDelay(shieldHP);
        }

        /// <summary>
        /// A ratio of 1 or more also sets the shield bar full at once.
        /// </summary>
        public void ReturnShield(float shieldHP)
        {
            hPShieldSlider.ReturnShieldDelay(shieldHP);
            if(shieldHP>=1)
                hPShieldSlider.shield.fillAmount = 1;
        }

        /// <summary>
        /// Clones the template at 0.8 scale into the grid and records it before repositioning. The
        /// UIBuff is then added and given the boss, its info and the attacker.
        /// </summary>
        public void CreateBuff(BuffInfo buffInfo, Character attacker)
        {
            GameObject go = GameObject.Instantiate(buffTemplate);
            go.name = buffInfo.goName;
            go.transform.SetParent(this.list);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one * 0.8f;
            go.SetActive(true);

            buffGoDic.Add(buffInfo.goName, go);

            this.list.GetComponent<UIGrid>().Reposition();
            var buffCtrl = go.AddComponent<UIBuff>();
            buffCtrl.Init(buffInfo, this.boss.info, this.boss, attacker);

        }

        public void ExtendBuff(string goName)
        {
            if (buffGoDic.ContainsKey(goName))
            {
                buffGoDic[goName].GetComponent<UIBuff>().ResetTime();
            }
        }

        public void DestroyBuff(string goName)
        {
            // Object.Destroy takes effect at the end of the frame, so the icon is deactivated
            // first to vanish at once.
            if (buffGoDic.ContainsKey(goName))
            {
                buffGoDic[goName].SetActive(false);
                GameObject.Destroy(buffGoDic[goName]);
                buffGoDic.Remove(goName);
                this.list.GetComponent<UIGrid>().Reposition();
            }
        }
    }
}
