// Stand-in for UnityEngine.MonoBehaviour: coroutines, run by the engine stand-in's frame loop.
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// Only isDone exists here; Unity's AsyncOperation also has progress, allowSceneActivation,
    /// priority and a completed event.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;

        public bool isDone
        {
            get { return _isDone; }
        }
    }
}
