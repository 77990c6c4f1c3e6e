// Stand-in for UnityEngine.CanvasGroup: group alpha and raycast blocking of a UI subtree (stored only).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get => m_Alpha;
            set => m_Alpha = Mathf.Clamp01(value);
        }

        public bool blocksRaycasts
        {
            get => m_BlocksRaycasts;
            set => m_BlocksRaycasts = value;
        }
    }
}
