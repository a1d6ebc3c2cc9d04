/*
 * RawImage fill for its parent Slider that sets the slider's max and value from knife counts,
 * fetching the slider lazily on the first update.
 */
using UnityEngine.UI;

namespace LORVETRO
{
    public class KnifeSlider : RawImage
    {
        private Slider slider;

        public void UpdateValue(int max, int num)
        {
            if (slider == null) slider = transform.parent.GetComponent<Slider>();
            slider.maxValue = max;
            slider.value = num;
            uvRect = new UnityEngine.Rect(0, 0, num, 1);
        }
    }
}
