/*
 * Keeps the NGUI UILabel on the same object in step with the current language and UI scale. Awake
 * records the prefab font size and subscribes RefreshText to
 * LocalizationService.onLanguageChanged, Start applies it once, and OnDestroy unsubscribes.
 * RefreshText swaps the bitmap font for the same-named one that LocalizationService returns. It
 * then sets the size from defaultFontSize, passed through FTConfig.GetScaleSize unless
 * forbiddenScale is set. appliedFontSize remembers the size last written.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 文字组件的基类：按当前语言换字体，按界面放大倍数调整字号，切换语言时刷新
    /// </summary>
    public class FTLabelMono : MonoBehaviour
    {
        private UILabel _label;

        //同一物体上的 UILabel（未激活、Awake 之前也可取）
        public UILabel label
        {
            get
            {
                if (_label == null)
                {
                    _label = GetComponent<UILabel>();
                }
                return _label;
            }
        }

        //预制体里的原始字号
        public int defaultFontSize;

        //为 true 时不随界面放大
        public bool forbiddenScale;

        private bool inited;

        //上次 RefreshText 设置的字号，重新记录时不把放大后的字号当原始字号
        private int appliedFontSize = -1;

        protected virtual void Awake()
        {
            Init();
            LocalizationService.onLanguageChanged += RefreshText;
        }

        private void Start()
        {
            RefreshText();
        }

        protected virtual void OnDestroy()
        {
            LocalizationService.onLanguageChanged -= RefreshText;
        }

        /// <summary>
        /// 记录原始字号（已设置过的保留）；force 为 true 时按当前 label 重新记录
        /// </summary>
        public void Init(bool force = false)
        {
            if (inited && !force)
            {
                return;
            }
            inited = true;
            // Example: an original 20 is scaled to 24 by RefreshText. Init(true) then sees 24 ==
            // appliedFontSize and keeps 20. If something else has set the label to 30, 30 becomes
            // the new original.
            if (defaultFontSize <= 0 || (force && label.fontSize != appliedFontSize))
            {
                defaultFontSize = label.fontSize;
            }
        }

        public int GetTargetFontSize()
        {
            return forbiddenScale ? defaultFontSize : FTConfig.GetScaleSize(defaultFontSize);
        }

        /// <summary>
        /// 换成当前语言的同名字体，并设置字号
        /// </summary>
        public virtual void RefreshText()
        {
            Init();
            if (label.bitmapFont != null)
            {
                // A font with no localized version of the same name keeps the current font.
                UIFont font = Stars.SingletonMonoBehaviour<LocalizationService>.Instance.GetUIFont(label.bitmapFont.name);
                if (font != null)
                {
                    label.bitmapFont = font;
                }
            }
            appliedFontSize = GetTargetFontSize();
            label.fontSize = appliedFontSize;
        }
    }
}
