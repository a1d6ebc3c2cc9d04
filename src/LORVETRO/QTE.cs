/*
 * Shows a key prompt panel that, for the 时停开始 type, pauses the game until the player presses the
 * mapped key or taps. Awake finds the slider, the left, right and icon labels, and creates a mask.
 * Init fills the prompt text and key icon for the current language and input mode, and pauses the
 * game when needed. Update watches for the input and calls Close, which hides the panel and
 * resumes the game. On mobile, when the touch control overlay is not shown, Init also turns on
 * time-stop data and shows a copied control, and the tap hides that copy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    //按键快捷时间选择界面，暂时只有：时停过渡动画时使用
    public class QTE : MonoBehaviour
    {
        EQTEType qteType;
        Slider bar;
        GameObject describe;
        UILabel describeLeft;
        UILabel describeRight;
        UISprite describeIcon;
        UIPanel maskPanel;
        bool needStopGame;
        /// <summary>
        /// Snapshot of FTConfig.easyTouchShow taken at Init; it is used again when the tap closes
        /// the panel.
        /// </summary>
        bool etcFlag;
        void Awake()
        {
            bar = FTHelper.FindChildNodeComponent<Slider>(gameObject, "Slider");
            describe = FTHelper.FindChildNode(gameObject, "描述").gameObject;
            describeLeft = FTHelper.FindChildNodeComponent<UILabel>(describe, "左");
            describeRight = FTHelper.FindChildNodeComponent<UILabel>(describe, "右");
            describeIcon = FTHelper.FindChildNodeComponent<UISprite>(describe, "中");
            describeLeft.color = FTConfig.uiLabelFocusColor;
            describeRight.color = FTConfig.uiLabelFocusColor;
            describeIcon.color = FTConfig.uiIconFocusColor;

            // The mask is created under this panel in Awake; Init sets its sorting layer on each
            // call.
            GameObject maskObj = Stars.SingletonMonoBehaviour<UIService>.Instance.CreateMask(transform);
            maskPanel = maskObj.GetComponent<UIPanel>();
        }

        void Update()
        {
            // Only this type reacts to input; other types leave the panel open.
            if (qteType == EQTEType.时停开始)
            {
                bool flag = false;
                if (FTConfig.MobileMode)
                {
                    if (TouchInput.GetLBDown())
                    {
                        flag = true;
                        if (!etcFlag)
                        {
                            Stars.Game.Get().SendNotification("CV_ETC_DISPLAY_QTECOPY", false);
                        }
                    }
                }
                else
                {
                    if (InputService.GetKeyMapInputDown(EKeyMapFunction.时停))
                    {
                        flag = true;
                    }
                }
                if (flag)
                {
                    Close();
                }
            }
        }

        public void Init(EQTEType type)
        {
            // Each call resets the layer and hides the description, so a reused panel starts from
            // a clean state.
            maskPanel.sortingLayerName = "UI";
            describe.SetActive(false);
            qteType = type;
            etcFlag = FTConfig.easyTouchShow;
            needStopGame = false;
            bool show = false;
            string des1 = "";
            string des2 = "";
            // The default offset is -40; English uses -150 and Japanese -180.
            float desOffsetX = -40;
            if (qteType == EQTEType.时停开始)
            {
                show = true;
                needStopGame = true;
                switch (SaveService.Language)
                {
                    case ELanguageName.英语:
                        desOffsetX = -150;
                        break;
                    case ELanguageName.日语:
                        desOffsetX = -180;
                        break;
                }
                des1 = LocalizationService.GetUIText(EUIText.开启时停);
                // des2 is the sprite name of the icon for whatever key is mapped to the time-stop
                // function in the current input mode.
                des2 = SaveService.SystemSave.GetKeyMapIconNameOfFunction(EKeyMapFunction.时停, FTConfig.MobileMode, FTConfig.handlerActive);
                //移动端特殊逻辑，模拟面板打开
                if (FTConfig.MobileMode)
                {
                    maskPanel.sortingLayerName = "Default";
                    if (!etcFlag)
                    {
                        //有时时停值为0时置满时间值，但开启QTE时未执行时间值恢复，故此处执行一次
                        SceneProxy spy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
                        if (!spy.OpenData.openTimeStop)
                        {
                            spy.OpenData.openTimeStop = true;
                            Stars.Game.Get().SendNotification("CV_SHILING_REFRESHUI");
                        }
                        Stars.Game.Get().SendNotification("CV_ETC_DISPLAY_QTECOPY", true);
                    }
                }
            }
            if (show)
            {
                describeRight.text = FTHelper.BoldText(des1); ;
                describeIcon.atlas = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetKeyAtlas();
                describeIcon.spriteName = des2;
                // sizes[0] is used as the width and sizes[1] as the height; 30 is passed in as the
                // icon size.
                int[] sizes = Stars.SingletonMonoBehaviour<AtlasService>.Instance.GetKeyIconSize(FTConfig.MobileMode, FTConfig.handlerActive, des2, 30);
                describeIcon.width = sizes[0];
                describeIcon.height = sizes[1];
                describe.SetActive(true);
                describe.transform.localPosition = new Vector3(desOffsetX, 0, 0);
            }
            // Pairs with Close, which resumes the game only when this flag was set.
            if (needStopGame)
            {//游戏暂停
                Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(true);
            }
        }

        private void Close()
        {
            this.gameObject.SetActive(false);
            if (needStopGame)
            {//游戏恢复
                Stars.SingletonMonoBehaviour<TimerService>.Instance.GamePause(false);
            }
        }

        public void Refresh(float rate)
        {
            // Ignored while the panel is hidden.
            if (this.gameObject.activeSelf)
            {
                bar.value = rate;
            }
        }
    }
}
