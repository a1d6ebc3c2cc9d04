/*
 * Shows portrait dialog text in one UILabel. New pieces are appended to the label's text instead
 * of being built as separate characters. The fade-out drives the label's alpha first and then
 * defers to the base OnDie with the same callback.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO {
    public class PortraitText : WordText {
        public UILabel uiLabel;
        
        public override void Show(string str, float _waitTime = 0) {
            uiLabel.color = FTConfig.uiDialogColor;
            base.Show(str, _waitTime);
        }

        public override void ClearWords() {
            uiLabel.text = "";
        }

        /// <summary>
        /// In NGUI, worldCorners are ordered bottom-left, top-left, top-right, bottom-right, so
        /// index 3 is the label's bottom-right corner. The point is then nudged 0.1 left and 0.05
        /// up.
        /// </summary>
        public override Vector3 GetLastWordPos() {
            return uiLabel.worldCorners[3] + new Vector3(-0.1f, 0.05f, 0);
        }

        protected override void AddText(string newStr) {
            uiLabel.text += newStr;
        }

        /// <summary>
        /// When dieTime is zero or less the fade is skipped and alpha goes straight to 0 before the
        /// base OnDie runs.
        /// </summary>
        public override IEnumerator OnDie(float dieTime, System.Action callBack) {
            for (float timeCount = 0; dieTime > timeCount; timeCount += Time.deltaTime) {
                uiLabel.color = new Color(uiLabel.color.r, uiLabel.color.g, uiLabel.color.b, 
                    Mathf.Lerp(1, 0, timeCount / dieTime));
                yield return null;
            }
            uiLabel.color = new Color(uiLabel.color.r, uiLabel.color.g, uiLabel.color.b,0);

            yield return base.OnDie(dieTime, callBack);
        }
    }
}
