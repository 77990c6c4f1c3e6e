// Stand-in for UnityEngine.RectTransform's layout members (sizeDelta, anchoredPosition, rect, from the anchors and pivot); the rest is in Core.
namespace UnityEngine
{
    public partial class RectTransform
    {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        /// <summary>The size beyond what the anchors span (the size itself when the anchors meet).</summary>
        public Vector2 sizeDelta
        {
            get => m_SizeDelta;
            set => m_SizeDelta = value;
        }

        private Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        /// <summary>Where the anchors put the pivot in the parent's local space.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
                float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
                return new Vector2(pr.x + ax * pr.width, pr.y + ay * pr.height);
            }
        }

        /// <summary>The pivot's position relative to the anchor reference point (localPosition's x and y shifted by it).</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 reference = AnchorReference;
                Vector3 lp = localPosition;
                return new Vector2(lp.x - reference.x, lp.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference;
                Vector3 lp = localPosition;
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, lp.z);
            }
        }

        /// <summary>The rectangle in this transform's local space, its pivot at the origin.</summary>
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                float w = m_SizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * pr.width;
                float h = m_SizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * pr.height;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }
    }
}
