// Stand-in for UnityEngine.UI.Slider: a value kept between minValue and maxValue.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : UIBehaviour
    {
        private float m_MinValue;
        private float m_MaxValue = 1f;
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        // a new value moves the fill: the graphics under the slider see their rectangle change
        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            foreach (Graphic g in GetComponentsInChildren<Graphic>(true))
            {
                g.RectTransformDimensionsChanged();
            }
        }
    }
}
