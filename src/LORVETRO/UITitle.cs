/*
 * Sets up a title row made of a bold label and an optional icon. SetSize must run first, because
 * it finds the label and fixes the font and icon sizes that Init and UpdateText use.
 * OnLanguageChanged re-fetches the localized text for titles given by an enum.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class UITitle : MonoBehaviour
    {
        public string titleText;

        private UILabel titleLabel;

        private EUIText titleEnum;

        private int fontSize = 30;

        private int iconSize;

        public void SetSize(bool ignoreScale = false)
        {
            fontSize = (ignoreScale ? fontSize : FTConfig.GetTitleFontSize(fontSize));
            // The icon size is the font size plus 15 on small screens or plus 5 otherwise, then
            // passed through the title scaling again; for example, font 30 on a screen that is not
            // small gives 35 before that second scaling.
            iconSize = fontSize + (FTConfig.IsSmallScreen ? 15 : 5);
            iconSize = FTConfig.GetTitleFontSize(iconSize);
            titleLabel = FTHelper.FindChildNodeComponent<UILabel>(gameObject, "label");
            titleLabel.fontSize = fontSize;
            FTConfig.AddLabelMono(gameObject, ignoreScale);
        }

        public void Init(EUIText titleEnum, string iconName, string titleName = null)
        {
            this.titleEnum = titleEnum;
            // EUIText.空 means titleName is used as given; any other value is looked up in
            // localization.
            UpdateText((titleEnum == EUIText.空) ? titleName : LocalizationService.GetUIText(titleEnum));
            if (!string.IsNullOrEmpty(iconName))
            {
                UISprite iconSprite = FTHelper.FindChildNodeComponent<UISprite>(gameObject, "icon");
                iconSprite.spriteName = iconName;
                iconSprite.width = iconSize;
                iconSprite.height = iconSize;
                iconSprite.gameObject.SetActive(true);
                iconSprite.transform.localScale = Vector3.one;
                // The icon is centred within the first iconSize units, and the label starts right
                // after it.
                iconSprite.transform.localPosition = new Vector3((float)iconSize * 0.5f, 0f, 0f);
                titleLabel.transform.localPosition = new Vector3(iconSize, 0f, 0f);
            }
        }

        public void UpdateText(string _titleText)
        {
            titleText = _titleText;
            titleLabel.text = FTHelper.BoldText(titleText);
        }

        public void OnLanguageChanged()
        {
            // Only titles whose enum is nonzero are refreshed; the others keep their current text.
            if (titleEnum != 0)
            {
                titleLabel.text = FTHelper.BoldText(LocalizationService.GetUIText(titleEnum));
            }
        }
    }
}
