// Stand-in for UnityEngine.EventSystems event data (AbstractEventData, BaseEventData, PointerEventData).
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }

        /// <summary>The camera of the canvas that took the press; null for a screen-space overlay canvas.</summary>
        public Camera pressEventCamera { get; set; }
    }
}
