// Stand-in for UnityEngine.EventSystems.EventSystem: `current` is the first enabled one; there is no UI raycasting.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();

        private GameObject _currentSelected;

        /// <summary>The first enabled EventSystem, or null when the scene has none (as in Unity).</summary>
        public static EventSystem current
        {
            get
            {
                _systems.RemoveAll(s => s == null);
                return _systems.Count > 0 ? _systems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject => _currentSelected;

        /// <summary>No UI raycasting happens in this stand-in, so no pointer is ever over a UI object.</summary>
        public bool IsPointerOverGameObject() => false;

        public bool IsPointerOverGameObject(int pointerId) => false;

        protected override void OnEnable()
        {
            if (!_systems.Contains(this)) _systems.Add(this);
        }

        protected override void OnDisable()
        {
            _systems.Remove(this);
        }
    }
}
