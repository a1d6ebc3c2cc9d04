/*
 * Lays out full-screen text as a grid of single characters. Before loading, LoadWords sizes the
 * cells to wordSize and fixes the number of rows or columns from the screen size. It also decides
 * whether the characters appear one at a time or together. CreateBox waits waitTime and then
 * starts each word's fade-in in order, with wordInterval between words when spacing is on.
 * ScreenNguiBox styles each character as a UILabel with the localized font, size and effect.
 */
using System.Collections;
using Stars;
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO {
    public class ScreenBox : WordBox {
        protected override void LoadWords(string str) {
            boxGrid.cellSize = new Vector2(wordSize, wordSize);
            boxGrid.spacing = wordSpace;
            // In 竖排 the grid fixes the row count from the screen height. For example, 1080 / 60
            // floors to 18, and subtracting 2 leaves 16 rows. Otherwise it fixes the column count
            // from the screen width in the same way.
            if (wordArrange == ELabelArrange.竖排) {
                boxGrid.constraint = GridLayoutGroup.Constraint.FixedRowCount;
                boxGrid.constraintCount = Mathf.FloorToInt(FTConfig.screenFullH / wordSize) - 2;
            } else {
                boxGrid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                boxGrid.constraintCount = Mathf.FloorToInt(FTConfig.screenFullW / wordSize) - 2;
            }

            //白话独有类型
            if (wordShowType == ETextShowType.全部显示) {
                // In 全部显示 there is no spacing, so CreateBox starts every fade-in in the same
                // frame.
                hasIntervalTime = false;
            } else {
                hasIntervalTime = true;
            }

            base.LoadWords(str);
        }

        /// <summary>
        /// An empty word list finishes at once. Every word here gets isLast false, so within this
        /// method SetFinished is called only in the empty case.
        /// </summary>
        protected override IEnumerator CreateBox() {
            if (everyWords.Count == 0) {
                SetFinished();
                yield break;
            }

            if (waitTime > 0) {
                yield return new WaitForSeconds(waitTime);
            }
            
            for (int i = 0; i < everyWords.Count; i++) {
                // With spacing on, a positive wordInterval waits that many seconds before each
                // word, including the first. Otherwise each word waits one frame.
                if (hasIntervalTime) {
                    if (wordInterval > 0) yield return new WaitForSeconds(wordInterval);
                    else yield return null;
                }
                StartCoroutine(everyWords[i].OnCreated(false));
            }
        }
    }

    public class ScreenNguiBox : ScreenBox {
        /// <summary>
        /// Each character gets its own label, sized to wordSize both in font and rect, with the
        /// localized bitmap font and the configured outline or shadow effect.
        /// </summary>
        protected override EveryWord InitWord(SinChar sinWord) {
            var obj = Instantiate(txtTemplate).transform;
            obj.SetParent(transform);
            obj.localScale = Vector3.one;
            var wordUILabel = obj.gameObject.FindChildNodeComponent<UILabel>("text");
            wordUILabel.bitmapFont = SingletonMonoBehaviour<LocalizationService>.Instance.GetUIFont(wordUILabel.bitmapFont.name);
            wordUILabel.text = sinWord.c + "";
            wordUILabel.color = sinWord.color;
            wordUILabel.fontSize = wordSize;
            (wordUILabel.transform as RectTransform).sizeDelta = new Vector2(wordSize, wordSize);
            wordUILabel.effectStyle = wordEffect;
            wordUILabel.effectDistance = new Vector2(wordEffectSize, wordEffectSize);
            // For the Shadow effect the member wordEffectColor itself gets alpha 0.05, not a copy,
            // so later words and later loads keep that alpha.
            if (wordEffect == UILabel.Effect.Shadow) {
                wordEffectColor.a = 0.05f;
            }
            wordUILabel.effectColor = wordEffectColor;

            var everyWord = wordUILabel.transform.GetComponent<EveryWord>();
            everyWord.Init(this, sinWord.isBlur);

            return everyWord;
        }
    }
}
