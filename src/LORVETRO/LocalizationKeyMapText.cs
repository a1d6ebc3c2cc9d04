/*
 * Joins several localized UI strings with a separator into one label text and keeps that text
 * across refreshes. SetText stores the joined string, then calls the base SetText with
 * EUIText.None. The base's deferred RefreshText then finds no key to fill, and this override
 * writes the stored string into the label, in bold if bold is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /*KeyMap分段组合文本*/
    public class LocalizationKeyMapText : LocalizationLabelMono
    {
        public EKeyMapHandler keyMapHandler;
        public EKeyMapKB keyMapKB;
        private string textInfo = "";

        protected override void Awake()
        {
            // Set before base.Awake runs, so the base initialization already sees scaling as
            // forbidden.
            forbiddenScale = true;
            base.Awake();
        }

        public override void RefreshText()
        {
            base.RefreshText();

            label.text = bold ? FTHelper.BoldText(textInfo) : textInfo;
        }

        public void SetText(List<EUIText> uiTextList, string split)
        {
            textInfo = "";
            // A null or empty list leaves the text empty. A list of three entries gets two
            // separators, one between each pair.
            if (uiTextList != null && uiTextList.Count > 0)
            {
                for (int i = 0; i < uiTextList.Count; i++)
                {
                    textInfo += LocalizationService.GetUIText(uiTextList[i]);
                    if (i != uiTextList.Count - 1)
                    {
                        textInfo += split;
                    }
                }
            }

            SetText(EUIText.None);
        }
    }
}
