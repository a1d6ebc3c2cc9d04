/*
 * Holds the data for a dialog or text step. ShowDialogue hands the whole operation to the dialogue
 * manager. ShowText copies the text styling fields into a TextParam to open or close on-screen
 * text. SetRunTime derives the step's duration from a voice clip length.
 */
using System;

namespace LORVETRO
{
    [Serializable]
    public class DialogOperation : DefaultOperation
    {
        public EDialogOperation eDialogOperation;

        /// <summary>
        /// 附加时间
        /// </summary>
        public float AdditionalTime;

        public int dialogId;

        public string dialogText;

        public int textId;

        public EOnOff onOff;

        /// <summary>
        /// 文本偏移
        /// </summary>
        public SVector2 textOffset;

        /// <summary>
        /// 文字大小
        /// </summary>
        public int textSize = 35;

        /// <summary>
        /// 文字间隔
        /// </summary>
        public SVector2 textSpace;

        /// <summary>
        /// 文字排列
        /// </summary>
        public ELabelArrange textArrange;

        /// <summary>
        /// 文字显示类型
        /// </summary>
        public ETextShowType textShowType;

        /// <summary>
        /// 关闭文字的定时
        /// </summary>
        public float textCloseTime = 3;

        /// <summary>
        /// 文字显示间隔
        /// </summary>
        public float textShowInterval = 0.05f;

        /// <summary>
        /// 文字关闭类型
        /// </summary>
        public ETextCloseType textCloseType;

        /// <summary>
        /// 文字颜色
        /// </summary>
        public ColorInfo textColor = new ColorInfo();

        /// <summary>
        /// 外边框样式
        /// </summary>
        public ELabelEffect textEffect;

        /// <summary>
        /// 外边框尺寸
        /// </summary>
        public float textEffectSize = 2;

        /// <summary>
        /// 外边框颜色
        /// </summary>
        public ColorInfo textEffectColor = new ColorInfo();

        /// <summary>
        /// 角色类型
        /// </summary>
        public ECharacterType characterType;

        public int characterId;

        public bool bindHeroAtClose;

        /// <summary>
        /// 绘制带肖像的心语
        /// </summary>
        public bool showMonologuePortrait;

        public DialogOperation()
        { }

        public DialogOperation(BaseEvent d) : base(d)
        { }

        /// <summary>
        /// 显示文本窗口
        /// </summary>
        public void ShowDialogue()
        {
            GameFacade.GetDialogueMgr().ShowDialog(this);
        }

        public void ShowText()
        {
            // Only 开启 and 关闭 act; any other onOff value does nothing.
            switch (onOff)
            {
                case EOnOff.开启:
                    TextParam param = new TextParam();
                    param.wordArrange = textArrange;
                    param.wordShowType = textShowType;
                    param.wordCloseType = textCloseType;
                    param.closeTime = textCloseTime;
                    param.wordShowInterval = textShowInterval;
                    param.offset = textOffset.V2;
                    param.wordSize = textSize;
                    param.wordColorStr = textColor.colorStr;
                    // Cast by numeric value, so ELabelEffect members must line up with
                    // UILabel.Effect.
                    param.wordEffect = (UILabel.Effect)textEffect;
                    param.wordSpace = textSpace.V2;
                    param.effectSize = textEffectSize;
                    param.effectColorStr = textEffectColor.colorStr;
                    GameFacade.GetDialogueMgr().ShowText((uint)textId, param);
                    break;
                case EOnOff.关闭:
                    GameFacade.GetDialogueMgr().CloseText();
                    break;
            }
        }

        public string SetRunTime(float clipTime)
        {
            // Uses the clip length plus AdditionalTime when the clip length is positive, and a
            // 2-second base otherwise. A clip of 3.5 with AdditionalTime 0.5 gives 4, and a clip
            // of 0 gives 2.5. The returned text states both the clip length and the total.
            if (clipTime > 0)
            {
                RunTime = clipTime + AdditionalTime;
            }
            else
            {
                RunTime = 2 + AdditionalTime;
            }
            return "语音时长" + clipTime + "秒，总时长" + RunTime + "秒";
        }
    }
}
