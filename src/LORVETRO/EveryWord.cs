/*
 * Represents one displayed character of a word box. The base class keeps the owning box and the
 * blur flag and provides fade coroutines that do nothing. NguiWord fades its UILabel in over
 * animaTime and out over a given time. The word created with isLast set calls SetFinished on its
 * box once its fade-in ends. SkipAnimation sets animaTime to zero, so a fade-in yet to run, or one
 * in progress at its next check, jumps to full opacity.
 */
using System.Collections;
using UnityEngine;
using Stars;

namespace LORVETRO {
    public class EveryWord : MonoBehaviour {

        protected WordBox wordBox;
        protected bool isBlur;

        public virtual void Init(WordBox wordBox, bool isBlur) {
            this.wordBox = wordBox;
            this.isBlur = isBlur;
        }

        /// <summary>
        /// With animaTime at 0 the loop test 0 &gt; timeCount fails at once, so OnCreated sets
        /// alpha to 1 immediately. A fade already running ends at its next loop check.
        /// </summary>
        public void SkipAnimation() {
            animaTime = 0;
        }
        

        //total加载时长
        protected float animaTime = 0.2f;
        
        /// <summary>
        /// These default coroutines end immediately, so a subclass that does not override them
        /// shows no fade.
        /// </summary>
        public virtual IEnumerator OnCreated(bool isLast) {yield break;}
        public virtual IEnumerator OnDie(float timeMax) {yield break;}

    }

    public class NguiWord : EveryWord {
        private UILabel wordLabel;
        public override void Init(WordBox wordBox, bool isBlur) {
            base.Init(wordBox, isBlur);
            
            wordLabel = transform.GetComponent<UILabel>();
            // Replaces the label's bitmap font with the localized font matching the current font's
            // name.
            wordLabel.bitmapFont = SingletonMonoBehaviour<LocalizationService>.Instance.GetUIFont(wordLabel.bitmapFont.name);
            
            // The label starts fully transparent so that OnCreated can fade it in from alpha 0.
            var temp = wordLabel.color;
            temp.a = 0;
            wordLabel.color = temp;
            
            var parent = transform.parent;
            // The "Blur" object is found on the label's parent, so the prefab needs that sibling
            // whenever blur is requested.
            if (isBlur) {
                parent.Find("Blur").gameObject.SetActive(true);
            }
        }

        public override IEnumerator OnCreated(bool isLast) {
            float timeCount = 0;
            Color color = wordLabel.color;

            // Alpha follows elapsed time over animaTime. With 0.2 seconds and a first frame of
            // 0.05 seconds, the second pass sets alpha to 0.25. The final assignment after the
            // loop makes sure alpha ends at exactly 1.
            while (animaTime > timeCount) {
                color.a = Mathf.Lerp(0, 1, timeCount/animaTime);
                wordLabel.color = color;

                //得等1帧再更新位置
                yield return null;
                timeCount += Time.deltaTime;
            }

            color.a = 1;
            wordLabel.color = color;

            // Only the word flagged as last tells the box it has finished, and it does so after
            // its own fade completes.
            if (isLast) {
                wordBox.SetFinished();
            }
        }

        /// <summary>
        /// When timeMax is zero or less the loop is skipped and the label goes straight to alpha 0.
        /// </summary>
        public override IEnumerator OnDie(float timeMax) {
            for (float timeCount = 0; timeMax > timeCount; timeCount += Time.deltaTime) {
                wordLabel.color = new Color(wordLabel.color.r, wordLabel.color.g, wordLabel.color.b, 
                    Mathf.Lerp(1, 0, timeCount / timeMax));
                yield return null;
            }

            wordLabel.color = new Color(wordLabel.color.r, wordLabel.color.g, wordLabel.color.b, 0);
        }
    }
}
