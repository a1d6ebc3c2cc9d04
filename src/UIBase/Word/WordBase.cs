/*
 * Holds the style fields and completion signal shared by WordBox and WordText, plus the tag parser
 * both use. Show starts a run and sets finished to false, and whichever path ends the run calls
 * SetFinished. SetFinished sets finished back to true and calls finishAction only on its first
 * call of the run. ReadTag accepts a span from '[' to the next ']' only if the text inside is a
 * listed format tag or six or eight hex digits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 逐字显示文本的基类：WordBox 每个字一个格子，WordText 整段文字写进一个 UILabel
    /// </summary>
    public abstract class WordBase : MonoBehaviour
    {
        //文字样式，由 UIText / UIDialog 在 Show 之前设置
        public int wordSize = 35;
        public Vector2 wordSpace;
        public float wordInterval = 0.05f;
        public Color wordColor = Color.white;
        public UILabel.Effect wordEffect;
        public Color wordEffectColor = Color.white;
        public float wordEffectSize = 2;
        public ELabelArrange wordArrange;
        public EWordShowType wordShowType;

        /// <summary>
        /// 全部文字显示完成时调用（每次 Show 只调用一次）
        /// </summary>
        public Action finishAction;

        //没有正在显示的文字时为 true
        protected bool finished = true;

        public abstract void Show(string str, float _waitTime = 0);

        public abstract void ClearWords();

        public abstract Vector3 GetLastWordPos();

        /// <summary>
        /// 文字消失，结束后调用 callBack
        /// </summary>
        public abstract IEnumerator OnDie(float dieTime, Action callBack);

        /// <summary>
        /// 跳过逐字动画，立刻显示全部文字
        /// </summary>
        public abstract void SkipDialog();

        public void SetFinished()
        {
            // The guard makes a second SetFinished in the same run, for example from SkipDialog,
            // do nothing.
            if (finished)
            {
                return;
            }
            finished = true;
            if (finishAction != null)
            {
                finishAction();
            }
        }

        /// <summary>
        /// str[index] 开始的 NGUI 标签（[-]、[rrggbb]、[rrggbbaa]、[b] [i] [u] [s] 及其结束）或模糊标签 [blur] [/blur]，
        /// 返回标签长度，不是标签返回 0
        /// </summary>
        protected static int ReadTag(string str, int index, out string tag)
        {
            tag = null;
            if (str[index] != '[')
            {
                return 0;
            }
            // Example: for "a[ff0000]b" at index 1, end is 8, inner is ff0000, and the returned
            // length is 8.
            int end = str.IndexOf(']', index + 1);
            if (end < 0)
            {
                return 0;
            }
            string inner = str.Substring(index + 1, end - index - 1);
            // Brackets around any other text, such as [name], stay as ordinary characters.
            if (!formatTags.Contains(inner) && !IsColorTag(inner))
            {
                return 0;
            }
            tag = inner;
            return end - index + 1;
        }

        private static readonly HashSet<string> formatTags = new HashSet<string>
        {
            "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "blur", "/blur"
        };

        protected static bool IsColorTag(string inner)
        {
            // Six digits are rrggbb and eight are rrggbbaa; Uri.IsHexDigit accepts upper and lower
            // case.
            if (inner.Length != 6 && inner.Length != 8)
            {
                return false;
            }
            foreach (char ch in inner)
            {
                if (!Uri.IsHexDigit(ch))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
