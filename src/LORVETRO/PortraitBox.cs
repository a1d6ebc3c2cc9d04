/*
 * Lays out portrait dialog text as a grid of single characters. Awake records the grid cell size
 * and count, scaled by FTConfig's scale rate. LoadWords restores those values before every load,
 * and Show forces the UI dialog color. InitWord builds each character from the template and
 * returns the EveryWord found on its "text" label.
 */
using UnityEngine;

namespace LORVETRO {
    public class PortraitBox : WordBox {
        private Vector2 originGridSize;
        private float originGridCount;
        
        /// <summary>
        /// With a rate of 2, cells double in size and the count halves, so 6 becomes 3. The count
        /// is kept as a float and floored in LoadWords, so a rate of 1.5 with 8 gives 5.33, which
        /// becomes 5.
        /// </summary>
        private void Awake() {
            originGridSize = boxGrid.cellSize;
            originGridCount = boxGrid.constraintCount;
            
            float rate = FTConfig.GetScaleRate();
            if (rate != 1) {
                originGridSize *= rate;
                originGridCount /= rate;
            }
        }
        
        public override void Show(string str, float _waitTime = 0) {
            wordColor = FTConfig.uiDialogColor;
            base.Show(str, _waitTime);
        }

        protected override void LoadWords(string str) {
            boxGrid.cellSize = originGridSize;
            boxGrid.constraintCount = Mathf.FloorToInt(originGridCount);
            base.LoadWords(str);
        }

        /// <summary>
        /// The clone is activated, parented to this box and reset to unit scale. The EveryWord
        /// comes from the "text" child label, not from the clone's root.
        /// </summary>
        protected override EveryWord InitWord(SinChar sinWord) {
            var obj = Instantiate(txtTemplate).transform;
            obj.gameObject.SetActive(true);
            obj.SetParent(transform);
            obj.localScale = Vector3.one;
            var wordUILabel = obj.gameObject.FindChildNodeComponent<UILabel>("text");
            wordUILabel.text = sinWord.c + "";
            wordUILabel.color = sinWord.color;

            var everyWord = wordUILabel.transform.GetComponent<EveryWord>();
            everyWord.Init(this, sinWord.isBlur);

            return everyWord;
        }
    }
}
