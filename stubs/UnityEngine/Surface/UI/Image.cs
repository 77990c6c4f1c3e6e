// Stand-in for UnityEngine.UI.Image: holds its sprite and fill amount.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        /// <summary>How much of a filled image shows, clamped to 0..1 as Unity does.</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }
}
