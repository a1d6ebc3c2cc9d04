/*
 * RawImage used as the fill of a UI Slider two levels up, choosing its bar texture by fill level.
 * Init finds that slider, sizes it by sliderType and border, and fills it. After that, UpdateValue
 * changes slider.value, and the texture and uvRect are refreshed in
 * OnRectTransformDimensionsChange, which Unity calls when this rect is resized. Awake loads all
 * six textures up front.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class HPSlider : RawImage
    {
        //hp更新类型
        public HPSliderType sliderType;
        //是否有边框
        public bool hasBorder;
        //是否有分段
        public bool hasSection;
        private Slider hpSlider;

        private Texture redBorder;
        private Texture orangeBorder;
        private Texture greenBorder;
        private Texture redNoneBorder;
        private Texture orangeNoneBorder;
        private Texture greenNoneBorder;

        public void Init()
        {
            // Expects the hierarchy Slider, then an intermediate parent, then this image. Init
            // must run before UpdateValue, which dereferences hpSlider.
            hpSlider = transform.parent.parent.GetComponent<Slider>();
            hpSlider.gameObject.name = "HPSlider";
            RectTransform rt = hpSlider.transform as RectTransform;
            switch (sliderType)
            {
                case HPSliderType.头顶:
                    if (hasBorder)
                    {
                        // 头顶 bars are 80x20 with a border or 60x15 without. UI长条 bars are 470x20
                        // regardless of border, and any other type keeps its size.
                        rt.sizeDelta = new Vector2(80, 20);
                    }
                    else
                    {
                        rt.sizeDelta = new Vector2(60, 15);
                    }
                    break;
                case HPSliderType.UI长条:
                    rt.sizeDelta = new Vector2(470, 20);
                    break;
            }
            UpdateValue(1f);
        }

        public void UpdateValue(float ratio)
        {
            // ratio is a fraction of the maximum, so 0.25 with maxValue 200 sets value 50.
            hpSlider.value = hpSlider.maxValue * ratio;
        }

        protected override void Awake()
        {
            base.Awake();
            redBorder = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute("Texture\\进度条\\redBorder.png");
            orangeBorder = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute("Texture\\进度条\\orangeBorder.png");
            greenBorder = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute("Texture\\进度条\\greenBorder.png");
            redNoneBorder = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute("Texture\\进度条\\redNoneBorder.png");
            orangeNoneBorder = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute("Texture\\进度条\\orangeNoneBorder.png");
            greenNoneBorder = Stars.Singleton<TextureService>.Instance.LoadTextureAbsolute("Texture\\进度条\\greenNoneBorder.png");
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            if (hpSlider != null)
            {
                // The current slider value becomes the uv width, which crops the texture
                // horizontally.
                float ratio = hpSlider.value;
                uvRect = new Rect(0, 0, ratio, 1);
                base.gameObject.SetActive(true);
                // An empty bar drops its texture and hides the image entirely.
                if (ratio <= 0)
                {
                    base.texture = null;
                    base.gameObject.SetActive(false);
                    return;
                }
                // Without sections, the red borderless texture is used at every level, whatever
                // hasBorder says.
                if (!hasSection)
                {
                    base.texture = redNoneBorder;
                    return;
                }
                // Thresholds are fractions of maxValue: below 30% is red, below 60% is orange, and
                // anything else is green. For example, value 45 of 100 picks orange.
                if (ratio < hpSlider.maxValue * 0.3f)
                {
                    if (hasBorder) base.texture = redBorder;
                    else base.texture = redNoneBorder;
                }
                else if (ratio < hpSlider.maxValue * 0.6f)
                {
                    if (hasBorder) base.texture = orangeBorder;
                    else base.texture = orangeNoneBorder;
                }
                else
                {
                    if (hasBorder) base.texture = greenBorder;
                    else base.texture = greenNoneBorder;
                }
            }
        }
    }
}
