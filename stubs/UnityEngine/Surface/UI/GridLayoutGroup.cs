// Stand-in for UnityEngine.UI.LayoutGroup and GridLayoutGroup: the grid's cell size, spacing and column count (no layout pass).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;
        [SerializeField] private int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get => m_CellSize;
            set => m_CellSize = value;
        }

        public Vector2 spacing
        {
            get => m_Spacing;
            set => m_Spacing = value;
        }

        /// <summary>Cells per row (or column); at least 1.</summary>
        public int constraintCount
        {
            get => m_ConstraintCount;
            set => m_ConstraintCount = Mathf.Max(1, value);
        }
    }
}
