// Stand-in for UnityEngine.MonoBehaviour: coroutines, Invoke and InvokeRepeating, run by the engine stand-in's frame loop.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            Coroutine c = Engine.StartCoroutine(this, routine);
            if (c != null) c._methodName = methodName;
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.StopCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutine(this, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutine(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutinesOf(this);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return Engine.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal string _methodName;
        internal bool _done;
        internal object _wait;
        internal float _resumeAt;
        internal int _yieldFrame;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float _until;

        public WaitForSecondsRealtime(float time)
        {
            _until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < _until; }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !_predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return _predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;

        public bool isDone
        {
            get { return _isDone; }
        }

        public float progress
        {
            get { return _isDone ? 1f : 0f; }
        }

        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }
    }
}
