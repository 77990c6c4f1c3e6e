// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: a UI element's color and material.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>The material set on this element; null means the default UI material.</summary>
        public virtual Material material
        {
            get => m_Material;
            set => m_Material = value;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
