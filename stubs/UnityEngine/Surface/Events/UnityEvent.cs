// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): listener lists that Invoke runs in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners added from code are runtime state: kept in a private field, so Instantiate does not copy them.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract int GetPersistentEventCount();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> _listeners;

        public void AddListener(UnityAction call)
        {
            if (_listeners == null) _listeners = new List<UnityAction>();
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            if (_listeners != null) _listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            if (_listeners != null) _listeners.Clear();
        }

        public override int GetPersistentEventCount() => 0;

        public void Invoke()
        {
            if (_listeners == null) return;
            // A copy, so a listener may add or remove listeners while the event runs.
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> _listeners;

        public void AddListener(UnityAction<T0> call)
        {
            if (_listeners == null) _listeners = new List<UnityAction<T0>>();
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            if (_listeners != null) _listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            if (_listeners != null) _listeners.Clear();
        }

        public override int GetPersistentEventCount() => 0;

        public void Invoke(T0 arg0)
        {
            if (_listeners == null) return;
            foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0);
        }
    }
}
