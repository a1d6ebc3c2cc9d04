/*
 * Plain data holders for shown text. SinChar is one character with its colour and blur flag,
 * TextParam carries a screen text's content and style, and ColorInfo wraps a colour string for
 * serialization.
 */
using System;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 拆开后的单个字
    /// </summary>
    public struct SinChar
    {
        public char c;
        public Color color;
        public bool isBlur;

        public SinChar(char c, Color color, bool isBlur)
        {
            this.c = c;
            this.color = color;
            this.isBlur = isBlur;
        }
    }

    /// <summary>
    /// 屏幕文字（UIText）的参数，由演出的 DialogOperation 填写
    /// </summary>
    public class TextParam
    {
        public string content;
        public Vector2 offset;
        public float closeTime;
        public EWordShowType wordShowType;
        public EWordCloseType wordCloseType;
        public ELabelArrange wordArrange;
        /// <summary>
        /// Colours are kept as strings here, unlike the Color fields on WordBase.
        /// </summary>
        public string wordColorStr;
        public string effectColorStr;
        public UILabel.Effect wordEffect;
        public float effectSize;
        public int wordSize;
        public Vector2 wordSpace;
        public float wordShowInterval;
    }

    /// <summary>
    /// 演出数据里的颜色（#rrggbb 形式的字符串，空为默认颜色）
    /// </summary>
    [Serializable]
    public class ColorInfo
    {
        public string colorStr;
    }
}
