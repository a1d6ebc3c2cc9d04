/*
 * Scales a UITexture up, keeping its aspect ratio, until it covers the visible UI area. It
 * recalculates whenever the screen size or the texture changes.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 全屏图片（UICustom）：图片比屏幕可见区域小时按比例放大到铺满，屏幕尺寸变化时重新计算
    /// </summary>
    public class AdapterUITextureCustom : MonoBehaviour
    {
        private UITexture uiTexture;
        private Vector2 screenSize;
        private Texture texture;
        private int originWidth;
        private int originHeight;

        private void Start()
        {
            uiTexture = GetComponent<UITexture>();
            Adapt();
        }

        private void Update()
        {
            if (screenSize != FTHelper.GetScreenSize() || texture != uiTexture.mainTexture)
            {
                Adapt();
            }
        }

        private void Adapt()
        {
            screenSize = FTHelper.GetScreenSize();
            // The base size is read only when the texture changes, because Adapt rewrites width
            // and height. Reading them on every call would compound the scaling.
            if (texture != uiTexture.mainTexture)
            {
                //换图后以新图的尺寸为原始尺寸
                texture = uiTexture.mainTexture;
                originWidth = uiTexture.width;
                originHeight = uiTexture.height;
            }
            if (originWidth <= 0 || originHeight <= 0)
            {
                return;
            }
            //界面高度固定为 screenFullH，可见宽度随屏幕比例变化
            float visibleW = screenSize.x * FTConfig.screenFullH / screenSize.y;
            float visibleH = FTConfig.screenFullH;
            // The rate is never below 1, so images only grow. Example: screenFullH 720 on a
            // 2400x1080 screen gives visibleW 1600, so a 1280x720 image gets rate 1.25 and becomes
            // 1600x900.
            float rate = Mathf.Max(1f, Mathf.Max(visibleW / originWidth, visibleH / originHeight));
            uiTexture.width = Mathf.CeilToInt(originWidth * rate);
            uiTexture.height = Mathf.CeilToInt(originHeight * rate);
        }
    }
}
