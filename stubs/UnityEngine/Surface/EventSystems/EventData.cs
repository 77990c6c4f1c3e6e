// Stand-in for UnityEngine.EventSystems event data (AbstractEventData, BaseEventData, PointerEventData).
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
        protected bool m_Used;

        public virtual bool used => m_Used;

        public virtual void Use() { m_Used = true; }
        public virtual void Reset() { m_Used = false; }
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }

        public GameObject selectedObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public GameObject pointerPress { get; set; }

        /// <summary>The camera of the canvas that took the press; null for a screen-space overlay canvas.</summary>
        public Camera pressEventCamera { get; set; }
    }
}
