// Stand-in for UnityEngine.UI.Toggle: setting isOn to a new value fires onValueChanged; a ToggleGroup keeps one toggle on.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                SetToggleGroup(value);
            }
        }

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        private void SetToggleGroup(ToggleGroup newGroup)
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
            m_Group = newGroup;
            if (m_Group != null && IsActive()) m_Group.RegisterToggle(this);
            // Joining a group while on turns the group's other toggles off.
            if (newGroup != null && m_IsOn && IsActive()) newGroup.NotifyToggleOn(this);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (m_Group != null && IsActive())
            {
                // In a group that may not be all off, the last toggle on stays on.
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        internal void SetIsOnFromGroup(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        protected override void OnEnable()
        {
            if (m_Group != null) m_Group.RegisterToggle(this);
        }

        protected override void OnDisable()
        {
            if (m_Group != null) m_Group.UnregisterToggle(this);
        }
    }
}
