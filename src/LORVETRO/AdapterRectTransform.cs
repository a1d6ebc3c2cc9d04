/*
 * Keeps this RectTransform at least 1920x1080 while matching the screen's aspect ratio. Start
 * sizes it once and sets inited, which enables the per-frame check in LateUpdate. After that,
 * SetSize runs again only when FTHelper reports a screen size different from the last one applied.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
	public class AdapterRectTransform : MonoBehaviour
	{
		private int defaultHeight = 1080;

		private int defaultWidth = 1920;

		private RectTransform rect;

		private bool inited;

		private float lastScreenHeight;

		private float lastScreenWidth;

		private void Start()
		{
			rect = transform as RectTransform;
			Vector2 screenSize = FTHelper.GetScreenSize();
			lastScreenWidth = screenSize.x;
			lastScreenHeight = screenSize.y;
			SetSize(lastScreenWidth, lastScreenHeight);
			inited = true;
		}

		private void LateUpdate()
		{
			if (inited)
			{
				Vector2 screenSize = FTHelper.GetScreenSize();
				float screenWidth = screenSize.x;
				float screenHeight = screenSize.y;
				if (screenWidth != lastScreenWidth || screenHeight != lastScreenHeight)
				{
					SetSize(screenWidth, screenHeight);
					lastScreenHeight = screenHeight;
					lastScreenWidth = screenWidth;
				}
			}
		}

		/// <summary>
		/// Computes the height that keeps the 1920 width at the screen's aspect ratio, and the
		/// width that keeps the 1080 height at that ratio. Each axis then takes the larger of its
		/// computed value and the reference, so one side grows and the other stays at the
		/// reference. For example, 2560x1080 gives 810 and 2560, so the size is 2560x1080. A
		/// 1024x768 screen gives 1440 and 1440, so the size is 1920x1440.
		/// </summary>
		protected virtual void SetSize(float newScreenWidth, float newScreenHeight)
		{
			int heightWidthRatio = Mathf.RoundToInt(defaultWidth * newScreenHeight / newScreenWidth);
			int widthHeightRatio = Mathf.RoundToInt(defaultHeight * newScreenWidth / newScreenHeight);
			int lastHeight = (heightWidthRatio > defaultHeight) ? heightWidthRatio : defaultHeight;
			int lastWidth = (widthHeightRatio > defaultWidth) ? widthHeightRatio : defaultWidth;
			rect.sizeDelta = new Vector2(lastWidth, lastHeight);
		}
	}
}
