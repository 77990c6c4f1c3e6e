// Stand-in for UnityEngine.UI.Slider: a value clamped to its minimum..maximum.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public virtual float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
        }
    }
}
