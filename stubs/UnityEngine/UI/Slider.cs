// Stand-in for Unity's UI Slider (UnityEngine.UI): value kept in minValue..maxValue; a change fires onValueChanged(float).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Every setter funnels through Set, which rounds after clamping when wholeNumbers is on and
    /// fires onValueChanged only when the stored value actually changes; unlike Unity's Slider, no
    /// fill or handle is updated, since nothing is drawn.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_MinValue;
        private float m_MaxValue = 1f;
        private bool m_WholeNumbers;
        private float m_Value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        // Changing the range or wholeNumbers re-clamps the value (and may fire onValueChanged), as in Unity.
        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue != value)
                {
                    m_MinValue = value;
                    Set(m_Value);
                }
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue != value)
                {
                    m_MaxValue = value;
                    Set(m_Value);
                }
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers != value)
                {
                    m_WholeNumbers = value;
                    Set(m_Value);
                }
            }
        }

        public float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers)
            {
                newValue = Mathf.Round(newValue);
            }
            if (m_Value == newValue)
            {
                return;
            }
            m_Value = newValue;
            onValueChanged.Invoke(newValue);
        }
    }
}
