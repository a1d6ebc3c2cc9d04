/*
 * Builds a three-choice menu at runtime from optionTemplate, stacking each option below the
 * previous one and giving its background a UIInteractive with a row and an id. On non-mobile,
 * Update feeds navigation and confirm/cancel; Trigger acts on the chosen id, with 998 opening the
 * save UI and 999 restoring HP and playing a movie, and the menu closes after any choice.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UISleep : UIBase
    {
        //选择框生成位置
        Vector3 optionPos = Vector3.zero;
        //选择框间距
        int optionHeight = -200;
        /// <summary>
        /// optionHeight starts at -200 and grows by each option's label height plus this spacing,
        /// which is 70 on handheld.
        /// </summary>
        int optionInterval = 60;
        /// <summary>
        /// Row given to each new option in creation order, from 0 to 2.
        /// </summary>
        int yIndex;

        List<GameObject> allOption = new List<GameObject>();
        List<GameObject> allOptionBg = new List<GameObject>();
        List<UIInteractive> allInteractives = new List<UIInteractive>();

        public GameObject optionTemplate;
        public Transform optionParent;


        public override void Init(params object[] data)
        {
            base.Init(data);
            hasMask = true;

            //生成选择按钮
            CreateOption("存档", LocalizationService.GetUIText(EUIText.保存游戏), (uint)998);
            // Creation order fixes the rows: save is row 0, sleep row 1 and close row 2; close's
            // id 0 only reaches the Close call in Trigger.
            CreateOption("睡觉", LocalizationService.GetUIText(EUIText.睡觉), (uint)999);
            CreateOption("关闭", LocalizationService.GetUIText(EUIText.关闭), (uint)0);

            InteractiveUIInit(allInteractives, true);
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();
            optionInterval = 70;
        }

        void Update()
        {
            // On mobile, input comes only through the UI events below.
            if (FTConfig.MobileMode) return;

            InputKey();

            if (InputService.CheckUIOK() && nowUIInteractive)
            {
                nowUIInteractive.Use();
            }
            if (InputService.CheckUICancel())
            {
                Close();
            }
        }

        GameObject CreateOption(string goName, string content, uint optionId)
        {
            var go = Instantiate(optionTemplate);
            go.name = goName;
            go.SetActive(true);
            go.transform.SetParent(optionParent);

            var label = FTHelper.FindChildNodeComponent<UILabel>(go, "text");
            label.text = content;

            var optionBg = FTHelper.FindChildNode(go, "bg").gameObject;
            optionBg.SetActive(true);

            go.transform.localScale = Vector3.one;
            // For a 40-unit label with spacing 60, height is 100, optionHeight moves from -200 to
            // -100, and y = -(-100 - 50) = 150; a second option of the same size lands at y = 50.
            var height = label.height + optionInterval;
            optionHeight += height;
            optionPos.y = -(optionHeight - height * 0.5f);
            go.transform.localPosition = optionPos;

            allOption.Add(go);
            allOptionBg.Add(optionBg);

            // The interactive sits on the bg child, so UIFocus reads the label from that object's
            // parent.
            var select = optionBg.AddComponent<UIInteractive>();
            select.y = yIndex;
            select.id = optionId;
            RegisterAllEvent(select);
            allInteractives.Add(select);

            yIndex += 1;

            return go;
        }

        public override void UIHoverOver(GameObject obj)
        {
            var ui = obj.GetComponent<UIInteractive>();
            HandleUIInteractive(ui);
        }

        public override void UIClick(GameObject obj)
        {
            // Clicks are ignored until alphaEnd is set.
            if (!alphaEnd) return;
            base.UIClick(obj);
        }

        public override void Trigger(GameObject obj)
        {
            uint id = obj.GetComponent<UIInteractive>().id;
            if (id == 998) //存档
            {
                Stars.SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UISave, ESaveUIMode.存档);
                hideInfoUI = false;
            }
            else if (id == 999) //睡觉
            {
                // Sleeping fills the hero's HP and, when a ShiLing exists, fills its HP and sets
                // its headGrid scale to zero.
                ShiLing shiLing = PlayerService.Instance.ShiLing;
                PlayerService.Instance.Hero.FullHP();
                if (shiLing)
                {
                    shiLing.FullHP();
                }
                //熏香表现
                GameFacade.GetEventMgr().PlayMovie("熏香演出/睡眠");
                //师灵回归
                if (shiLing)
                {
                    shiLing.headGrid.transform.localScale = Vector3.zero;
                }
            }
            Close();
        }

        public override void UIFocus(GameObject obj, bool isFocus, bool pickOn)
        {
            // Focus swaps the normal and focus children and colours the option's text with the
            // pick-on colour, or white when unfocused.
            var normal = FTHelper.FindChildNode(obj, "normal").gameObject;
            normal.SetActive(!isFocus);
            var focus = FTHelper.FindChildNode(obj, "focus").gameObject;
            focus.SetActive(isFocus);

            var labelColor = isFocus ? FTConfig.uiPickOnColor : Color.white;
            var txt = FTHelper.FindChildNodeComponent<UILabel>(obj.transform.parent.gameObject, "text");
            txt.color = labelColor;
        }
    }
}
