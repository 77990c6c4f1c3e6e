// Part of the engine stand-in: finds Unity messages (Awake, Update, ...) by name, whatever their access, and calls them.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), Action<Component>> _calls = new Dictionary<(Type, string), Action<Component>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The most derived method of that name taking argCount parameters (-1: any), searching base classes too.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (argCount >= 0 && n != argCount) continue;
                    if (argCount < 0 && n > 1) continue;
                    found = m;
                    break;
                }
                if (found != null) break;
            }
            _methods[key] = found;
            return found;
        }

        static Action<Component> GetCall(Type type, string name)
        {
            var key = (type, name);
            if (_calls.TryGetValue(key, out Action<Component> call)) return call;
            MethodInfo m = FindMethod(type, name, 0);
            if (m != null)
            {
                ParameterExpression p = Expression.Parameter(typeof(Component), "c");
                Expression body = Expression.Call(Expression.Convert(p, m.DeclaringType), m);
                call = Expression.Lambda<Action<Component>>(body, p).Compile();
            }
            _calls[key] = call;
            return call;
        }

        /// <summary>Calls a parameterless message; an exception is logged, as Unity does, and the frame goes on.</summary>
        internal static void Call(Component c, string name)
        {
            Action<Component> call = GetCall(c.GetType(), name);
            if (call == null) return;
            try
            {
                call(c);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Calls a message that may take one argument (or none); false when the component has no such method.</summary>
        internal static bool CallWithArgument(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name, -1);
            if (m == null) return false;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }
    }
}
