/*
 * Fills an NGUI label from a localized text key. SetText stores the key and refreshes the text
 * through a coroutine at the end of the frame. RefreshText looks up the string unless the key is
 * None, and subclasses override FillText or RefreshText to supply the text in other ways.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    public class LocalizationLabelMono : FTLabelMono
    {
        public EUIText textKey; //EUIText的key
        public bool bold;

        public bool useIntId;
        //废弃中..暂时保留,以后可能会使用
        public int uiTextId; //配置表UIText的ID

        public void SetText(EUIText uiText)
        {
            textKey = uiText;
            StartCoroutine(IESetText());
        }

        private IEnumerator IESetText()
        {
            yield return new WaitForEndOfFrame();
            RefreshText();
        }

        public override void RefreshText()
        {
            base.RefreshText();
            // With the key None the label keeps whatever the base refresh left, which subclasses
            // rely on to set their own text.
            if (textKey == EUIText.None)
            {
                return;
            }

            FillText();
        }

        protected virtual void FillText()
        {
            // The enum key is cast to uint to look up the localized string.
            string t = LocalizationService.GetText((uint)textKey);
            label.text = bold ? FTHelper.BoldText(t) : t;
        }
    }
}
