// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): listener lists that Invoke runs in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A listener a scene or prefab file wires in: a public method of a target object, with an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public string m_Argument;
    }

    /// <summary>
    /// Listeners added from code are runtime state: kept in a private field, so Instantiate does not copy them. The
    /// persistent calls a file wired in are serialized, so a copy keeps them, pointing into the copy.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string methodName, string argument)
        {
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = methodName, m_Argument = argument });
        }

        /// <summary>Runs the persistent calls: a one-parameter method gets the fixed argument, else the event's own.</summary>
        protected void InvokePersistent(object eventArgument, bool hasArgument)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.m_Target == null) continue;
                System.Reflection.MethodInfo m = Array.Find(call.m_Target.GetType().GetMethods(), x => x.Name == call.m_MethodName && x.GetParameters().Length <= 1);
                if (m == null) continue;
                System.Reflection.ParameterInfo[] ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                {
                    Type pt = ps[0].ParameterType;
                    if (call.m_Argument != null) args = new[] { pt.IsEnum ? Enum.Parse(pt, call.m_Argument) : Convert.ChangeType(call.m_Argument, pt, System.Globalization.CultureInfo.InvariantCulture) };
                    else args = new[] { hasArgument ? eventArgument : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                try
                {
                    m.Invoke(call.m_Target, args);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
            }
        }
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

        public void Invoke()
        {
            InvokePersistent(null, false);
            if (_listeners == null) return;
            // A copy, so a listener may add or remove listeners while the event runs.
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
        }
    }
}
