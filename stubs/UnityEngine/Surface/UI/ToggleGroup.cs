// Stand-in for UnityEngine.UI.ToggleGroup: when one of its toggles turns on, the others turn off.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        private readonly List<Toggle> _toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get => m_AllowSwitchOff;
            set => m_AllowSwitchOff = value;
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle)) _toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            _toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle) => NotifyToggleOn(toggle, true);

        /// <summary>
        /// Unlike Unity, which throws an ArgumentException for a toggle not registered in the
        /// group, this stub checks nothing.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle other in _toggles.ToArray())
            {
                if (other == toggle || other == null) continue;
                other.SetIsOnFromGroup(false, sendCallback);
            }
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in _toggles)
            {
                if (t != null && t.isOn) return true;
            }
            return false;
        }
    }
}
