// Stand-in for UnityEngine.EventSystems.EventTrigger: the pointer callbacks a subclass overrides (no trigger entries).
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }
}
