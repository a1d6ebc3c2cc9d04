/*
 * Popup whose current value is shown in a UILabel on the same object. SetInfo rewrites and re-lays
 * that text, focus tints it, item focus is forwarded to the parent UI, and InitLabel marks the
 * entry matching the shown text as selected.
 */
namespace LORVETRO
{
	using UnityEngine;

	/// <summary>
	/// UILabelPopup.cs
	/// 基于ULabel的PopUp数据显示
	/// </summary>
	public class UILabelPopup : UIFTPopup
	{
		UILabel infoLabel;

		public override void Init(UICommon uiParent)
		{
			base.Init(uiParent);
			infoLabel = gameObject.GetComponent<UILabel>();
		}

		public void SetInfo(string text)
		{
			if (infoLabel != null)
			{
				infoLabel.text = text;
				infoLabel.MarkAsChanged();
				infoLabel.ProcessText();

			}
		}

		public override void SetInfoFocus(bool isFocus)
		{
			if (enableFlag && infoLabel != null)
			{
				infoLabel.color = isFocus ? FTConfig.uiLabelFocusColor : Color.white;
			}
		}

		public override void SetItemFocus(GameObject itemGo, bool isFocus)
		{
			base.SetItemFocus(itemGo, isFocus);
			if (uiParent)
			{
				uiParent.FocusLabel(itemGo, isFocus);
			}
		}

		protected override void InitLabel(UILabel label)
		{
			if (infoLabel && infoLabel.text == label.text)
			{
				MarkSelected(label);
			}

		}
	}
}
