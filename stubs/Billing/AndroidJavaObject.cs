// Stand-in for Unity's AndroidJavaObject: a Java object on the Android side; here only the game's activity, whose calls reach the billing and sharing stand-ins.
using System;
using System.Threading;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static int _lastHandle;
        private readonly IntPtr _handle;
        internal readonly string _className;

        internal AndroidJavaObject(string className)
        {
            _className = className;
            _handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
        }

        /// <summary>The object's JNI reference, which the native billing calls take as their context.</summary>
        public IntPtr GetRawObject()
        {
            global::Billing.EnsureBound();
            return _handle;
        }

        public void Call(string methodName, params object[] args)
        {
            if (_className != global::AndroidActivity.ClassName)
            {
                throw new Exception("AndroidJavaObject: no method " + methodName + " on " + _className);
            }
            global::AndroidActivity.Call(methodName, args);
        }

        public void Dispose()
        {
        }
    }
}
