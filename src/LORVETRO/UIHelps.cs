/*
 * Holds two plain data types for UI helpers: TextInfo pairs a text with a background style, and
 * MaskInfo groups a mask texture with its mask type and speed.
 */
namespace LORVETRO
{
    public class TextInfo
    {
        /// <summary> 文本 </summary>
        public string text;
        /// <summary> 背景样式类型, 如果小于0则不显示背景图(仅限UIBeginMessage) </summary>
        public int bgStyle;
        public TextInfo(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Chains to the text-only constructor, which leaves bgStyle at 0, and then sets the style.
        /// </summary>
        public TextInfo(string text, int bgStyle) : this(text)
        {
            this.bgStyle = bgStyle;
        }
    }
    public class MaskInfo
    {
        /// <summary> 遮罩特效UI </summary>
        public UITexture mask;
        /// <summary> 遮罩类型 </summary>
        public EMaskTyple eMaskTyple = EMaskTyple.Length;
        /// <summary>遮罩方式下的权重 </summary>
        public float speed = 1;
        /// <summary>
        /// The only constructor assigns all three fields, so the field initializers above are
        /// replaced at construction.
        /// </summary>
        public MaskInfo(UITexture mask, EMaskTyple eMaskTyple, float speed)
        {
            this.mask = mask;
            this.eMaskTyple = eMaskTyple;
            this.speed = speed;
        }
    }
}
