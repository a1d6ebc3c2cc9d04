/*
 * Shows a text using settings from the TextParam passed as data[0]. TXTShow picks the text
 * component and copies size, spacing, colours and effects onto it with language adjustments, then
 * shows the content. For auto-close text it starts CloseAuto, which waits, runs the component's
 * OnDie(0.4f) and then closes the view.
 */
namespace LORVETRO
{
    using Stars;
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// UIText.cs
    /// 文本主界面
    /// </summary>
    public class UIText : UIBase
    {
		WordBase textBox;

		Transform box;
		Transform boxParent;
		Transform english;

		public override void Init(params object[] data)
        {
			boxParent = FTHelper.FindChildNode(gameObject, "scale");
			box = FTHelper.FindChildNode(boxParent.gameObject, "Box");
			english = FTHelper.FindChildNode(boxParent.gameObject, "englishText");
			base.Init(data);
			useAlpha = false;
			// Init requires data[0] to be a TextParam; the nodes are looked up first because
			// TXTShow uses them.
			TXTShow((TextParam)data[0]);
        }

		public void TXTShow(TextParam textParam)
		{
			// Only Box text in a language other than English uses the ScreenNguiBox; every other
			// case uses the WordText on englishText.
			if (textParam.wordShowType == EWordShowType.Box)
			{
				if (SaveService.Language == ELanguageName.英语)
				{
					textBox = english.GetComponent<WordText>();
				}
				else
				{
					textBox = box.GetComponent<ScreenNguiBox>();
				}
			}
			else
			{
				textBox = english.GetComponent<WordText>();
			}
			//数值读取 首先从传进来的文本参数中读取，如果没有则使用默认参数
			Color wordColor = Color.white;
			Color effectColor = Color.white;
			// Colours stay white when their string is empty.
			if (!string.IsNullOrEmpty(textParam.wordColorStr))
			{
				ColorUtility.TryParseHtmlString(textParam.wordColorStr, out wordColor);
			}
			if (!string.IsNullOrEmpty(textParam.effectColorStr))
			{
				ColorUtility.TryParseHtmlString(textParam.effectColorStr, out effectColor);
			}

			int fontWidth = FTConfig.GetScaleSize(textParam.wordSize);
			float closeTime = textParam.closeTime;
			float distanceTime = textParam.wordShowInterval;
			float offsetY = textParam.offset.y;
			if (SaveService.Language == ELanguageName.英语)
			{
				// Example: a scaled size of 30 becomes 24 for English and Japanese. English also
				// multiplies the interval by half of englishStyleRate and divides closeTime by
				// englishStyleRate.
				fontWidth = Mathf.RoundToInt(fontWidth * 0.8f);
				distanceTime *= FTConfig.englishStyleRate * 0.5f;
				closeTime = closeTime / FTConfig.englishStyleRate;
			}
			else if (SaveService.Language == ELanguageName.日语)
			{
				fontWidth = Mathf.RoundToInt(fontWidth * 0.8f);
			}
			textBox.transform.localPosition = new Vector3(textParam.offset.x, offsetY, 0);
			textBox.wordArrange = textParam.wordArrange;
			textBox.wordShowType = textParam.wordShowType;
			textBox.wordInterval = distanceTime;
			textBox.wordSize = fontWidth;
			textBox.wordSpace = textParam.wordSpace;
			textBox.wordColor = wordColor;
			textBox.wordEffect = textParam.wordEffect;
			textBox.wordEffectSize = textParam.effectSize;
			textBox.wordEffectColor = effectColor;
			textBox.Show(textParam.content);

			if (textParam.wordCloseType == EWordCloseType.AutoType)
			{
				StartCoroutine(CloseAuto(closeTime));
			}
		}

		private IEnumerator CloseAuto(float closeTime)
		{
			// WaitForSeconds uses scaled time, so the close delay stretches with Time.timeScale.
			yield return new WaitForSeconds(closeTime);
			//UIDie
			StartCoroutine(textBox.OnDie(0.4f, () =>
			{
				Close();
			}));
		}

    }
}
