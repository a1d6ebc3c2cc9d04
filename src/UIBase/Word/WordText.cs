/*
 * Writes text into the UILabel on the same object. Show stops any running display, empties the
 * label and starts ShowText. After an optional wait, ShowText appends one piece per wordInterval
 * through AddText and calls SetFinished when the string is used up. NextPiece takes any tags in
 * front of the next character together with it, so NGUI never receives half a tag. SkipDialog
 * appends the rest at once; OnDie only stops appending and calls back.
 */
using System;
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 整段文字写进一个 UILabel 的文本（英文等）：按 wordInterval 逐字追加，间隔为 0 时一次写完、下一帧结束
    /// </summary>
    public class WordText : WordBase
    {
        private string showStr = "";
        private int showIndex;
        private Coroutine showCoroutine;

        public override void Show(string str, float _waitTime = 0)
        {
            StopShow();
            ClearWords();
            // A null string is shown as empty and still finishes after the wait.
            showStr = str ?? "";
            showIndex = 0;
            finished = false;
            showCoroutine = StartCoroutine(ShowText(_waitTime));
        }

        private IEnumerator ShowText(float waitTime)
        {
            if (waitTime > 0)
            {
                yield return new WaitForSeconds(waitTime);
            }
            while (showIndex < showStr.Length)
            {
                if (wordInterval <= 0)
                {
                    AddRest();
                    //下一帧才算显示完：Show 的调用者（如 UIDialog.ClickDialog）返回之前不回调 finishAction
                    yield return null;
                    break;
                }
                // Example: "[ff0000]Hi" with an interval of 0.1 s gives "[ff0000]H" first, then
                // "i" 0.1 s later. No wait follows the last piece.
                AddText(NextPiece());
                if (showIndex < showStr.Length)
                {
                    yield return new WaitForSeconds(wordInterval);
                }
            }
            showCoroutine = null;
            SetFinished();
        }

        //下一个字，前面的标签一起带上，免得标签被拆开
        private string NextPiece()
        {
            int start = showIndex;
            int tagLength;
            while (showIndex < showStr.Length && (tagLength = ReadTag(showStr, showIndex, out _)) > 0)
            {
                showIndex += tagLength;
            }
            // A string that ends in tags returns just those tags, without moving past the end.
            if (showIndex < showStr.Length)
            {
                showIndex++;
            }
            return showStr.Substring(start, showIndex - start);
        }

        private void AddRest()
        {
            if (showIndex < showStr.Length)
            {
                AddText(showStr.Substring(showIndex));
                showIndex = showStr.Length;
            }
        }

        private void StopShow()
        {
            if (showCoroutine != null)
            {
                StopCoroutine(showCoroutine);
                showCoroutine = null;
            }
        }

        protected virtual void AddText(string newStr)
        {
            // The label is looked up on every call, so it must sit on this same object.
            UILabel label = GetComponent<UILabel>();
            label.text += newStr;
        }

        public override void ClearWords()
        {
            UILabel label = GetComponent<UILabel>();
            label.text = "";
        }

        public override Vector3 GetLastWordPos()
        {
            UILabel label = GetComponent<UILabel>();
            // In NGUI, worldCorners[3] is the widget's bottom-right corner.
            return label.worldCorners[3];
        }

        public override void SkipDialog()
        {
            if (finished)
            {
                return;
            }
            StopShow();
            AddRest();
            SetFinished();
        }

        /// <summary>
        /// 子类先把文字淡出，再调用这里：停止追加并回调
        /// </summary>
        public override IEnumerator OnDie(float dieTime, Action callBack)
        {
            StopShow();
            if (callBack != null)
            {
                callBack();
            }
            yield break;
        }
    }
}
