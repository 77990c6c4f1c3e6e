// Stand-in for UnityEngine.UI.Slider: a value clamped to minValue..maxValue; a change fires onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue
        {
            get => m_MinValue;
            set { m_MinValue = value; Set(m_Value, false); }
        }

        public float maxValue
        {
            get => m_MaxValue;
            set { m_MaxValue = value; Set(m_Value, false); }
        }

        public virtual float value
        {
            get => m_Value;
            set => Set(value, true);
        }

        public SliderEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        private void Set(float input, bool sendCallback)
        {
            float newValue = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }
    }
}
