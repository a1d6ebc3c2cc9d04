/*
 * Shows text one character per cell. Show clears the old cells, splits the string with SplitWords,
 * clones txtTemplate once per character under this transform, and starts CreateBox. CreateBox
 * waits waitTime, then starts each EveryWord's OnCreated after wordInterval. It calls SetFinished
 * only after the last character's OnCreated has completed. SkipDialog and OnDie stop that
 * coroutine; ClearWords stops every coroutine on this component and destroys the cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    /// <summary>
    /// 一个字一个格子的文本框：文字按间隔逐个出现（EveryWord.OnCreated），最后一个字出现后 SetFinished
    /// </summary>
    public class WordBox : WordBase
    {
        public GridLayoutGroup boxGrid;

        //单个字的模板，每个字复制一份放到框下
        public GameObject txtTemplate;

        protected List<EveryWord> everyWords = new List<EveryWord>();

        //开始显示前的等待
        protected float waitTime;

        //字与字之间是否等待 wordInterval
        protected bool hasIntervalTime = true;

        private Coroutine createCoroutine;

        public override void Show(string str, float _waitTime = 0)
        {
            ClearWords();
            waitTime = _waitTime;
            finished = false;
            LoadWords(str);
            createCoroutine = StartCoroutine(CreateBox());
        }

        /// <summary>
        /// 拆成单个字并生成格子
        /// </summary>
        protected virtual void LoadWords(string str)
        {
            foreach (SinChar sinChar in SplitWords(str))
            {
                everyWords.Add(InitWord(sinChar));
            }
        }

        protected virtual EveryWord InitWord(SinChar sinWord)
        {
            var obj = Instantiate(txtTemplate).transform;
            obj.gameObject.SetActive(true);
            // SetParent keeps the clone's world scale, so localScale is reset to one afterwards.
            obj.SetParent(transform);
            obj.localScale = Vector3.one;
            // The label may sit below the clone's root and be inactive, hence includeInactive. The
            // EveryWord is taken from the label's own object, so the template must carry both
            // there.
            var wordUILabel = obj.gameObject.GetComponentInChildren<UILabel>(true);
            wordUILabel.text = sinWord.c + "";
            wordUILabel.color = sinWord.color;

            var everyWord = wordUILabel.transform.GetComponent<EveryWord>();
            everyWord.Init(this, sinWord.isBlur);
            return everyWord;
        }

        protected virtual IEnumerator CreateBox()
        {
            // An empty string finishes at once, so finishAction still fires.
            if (everyWords.Count == 0)
            {
                SetFinished();
                yield break;
            }

            if (waitTime > 0)
            {
                // WaitForSeconds follows Time.timeScale, so with timeScale 0 the text pauses.
                yield return new WaitForSeconds(waitTime);
            }

            for (int i = 0; i < everyWords.Count; i++)
            {
                if (hasIntervalTime)
                {
                    // Example: three characters with interval 0.05 s start at 0.05, 0.10 and 0.15
                    // s after the wait. SetFinished follows the third character's own animation.
                    if (wordInterval > 0) yield return new WaitForSeconds(wordInterval);
                    else yield return null;
                }
                if (i == everyWords.Count - 1)
                {
                    //最后一个字出现完即结束
                    yield return StartCoroutine(everyWords[i].OnCreated(true));
                    SetFinished();
                }
                else
                {
                    // Earlier characters are started without waiting for them, so their animations
                    // overlap.
                    StartCoroutine(everyWords[i].OnCreated(false));
                }
            }
        }

        public override void SkipDialog()
        {
            if (finished)
            {
                return;
            }
            if (createCoroutine != null)
            {
                StopCoroutine(createCoroutine);
                createCoroutine = null;
            }
            //所有字（包括已在出现的）动画时长归零，立即显示
            for (int i = 0; i < everyWords.Count; i++)
            {
                everyWords[i].SkipAnimation();
                StartCoroutine(everyWords[i].OnCreated(i == everyWords.Count - 1));
            }
            // SetFinished runs in this same call, before the restarted OnCreated coroutines end.
            SetFinished();
        }

        public override void ClearWords()
        {
            StopAllCoroutines();
            createCoroutine = null;
            foreach (EveryWord everyWord in everyWords)
            {
                if (everyWord == null)
                {
                    continue;
                }
                //删掉挂在框下的整个格子
                Transform cell = everyWord.transform;
                // Walks up from the label to its ancestor directly under this transform, so the
                // whole clone is destroyed. A cell that is not under this transform is walked up
                // to its root.
                while (cell.parent != null && cell.parent != transform)
                {
                    cell = cell.parent;
                }
                // Destroy takes effect at the end of the frame, so the old cells still exist while
                // Show creates the new ones.
                Destroy(cell.gameObject);
            }
            everyWords.Clear();
            // Clearing marks the run finished without calling finishAction.
            finished = true;
        }

        public override Vector3 GetLastWordPos()
        {
            if (everyWords.Count == 0)
            {
                return transform.position;
            }
            return everyWords[everyWords.Count - 1].transform.position;
        }

        public override IEnumerator OnDie(float dieTime, Action callBack)
        {
            if (createCoroutine != null)
            {
                StopCoroutine(createCoroutine);
                createCoroutine = null;
            }
            foreach (EveryWord everyWord in everyWords)
            {
                // All cells start fading together. callBack runs after dieTime whether or not
                // those fades have ended.
                StartCoroutine(everyWord.OnDie(dieTime));
            }
            if (dieTime > 0)
            {
                yield return new WaitForSeconds(dieTime);
            }
            if (callBack != null)
            {
                callBack();
            }
        }

        /// <summary>
        /// 拆字：颜色标签改变后续字的颜色（[-] 恢复上一个颜色），[blur] 与 [/blur] 之间的字模糊，
        /// 其他格式标签丢掉；换行用空格补满当前行（列）
        /// </summary>
        protected List<SinChar> SplitWords(string str)
        {
            var result = new List<SinChar>();
            if (string.IsNullOrEmpty(str))
            {
                return result;
            }
            var colors = new Stack<Color>();
            Color color = wordColor;
            bool isBlur = false;
            // constraintCount is the number of cells per row or column. Without a grid, line
            // breaks are simply dropped.
            int lineCount = boxGrid != null ? boxGrid.constraintCount : 0;
            for (int i = 0; i < str.Length; i++)
            {
                int tagLength = ReadTag(str, i, out string tag);
                if (tagLength > 0)
                {
                    if (tag == "-")
                    {
                        // [-] with no pushed colour keeps the current one.
                        if (colors.Count > 0) color = colors.Pop();
                    }
                    else if (tag == "blur")
                    {
                        isBlur = true;
                    }
                    else if (tag == "/blur")
                    {
                        isBlur = false;
                    }
                    else if (IsColorTag(tag))
                    {
                        colors.Push(color);
                        // TryParseHtmlString needs the '#' prefix; IsColorTag has already checked
                        // for six or eight hex digits.
                        ColorUtility.TryParseHtmlString("#" + tag, out color);
                    }
                    // Skips the rest of the tag; the loop's i++ then moves past its ']'.
                    i += tagLength - 1;
                    continue;
                }

                char c = str[i];
                if (c == '\r')
                {
                    continue;
                }
                if (c == '\n')
                {
                    if (lineCount > 0)
                    {
                        // Example: with 5 cells per row and 7 characters so far, a newline adds 3
                        // unblurred spaces to reach 10. At a row end it adds none, so no blank row
                        // appears.
                        while (result.Count % lineCount != 0)
                        {
                            result.Add(new SinChar(' ', color, false));
                        }
                    }
                    continue;
                }
                result.Add(new SinChar(c, color, isBlur));
            }
            return result;
        }
    }
}
