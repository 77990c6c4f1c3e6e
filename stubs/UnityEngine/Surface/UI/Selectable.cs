// Stand-in for UnityEngine.UI.Selectable: the interactable flag and target graphic of buttons, toggles, sliders, input fields.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        public Graphic targetGraphic
        {
            get => m_TargetGraphic;
            set => m_TargetGraphic = value;
        }

        public virtual bool IsInteractable() => m_Interactable;
    }
}
