// The engine stand-in's frame loop: the Player and the tests call Step() once per frame, as the Unity player would run frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Object> _pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> _delayedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Type[]> _sceneTable = new Dictionary<string, Type[]>();
        static readonly Dictionary<string, string[]> _sceneObjects = new Dictionary<string, string[]>();
        static string _pendingScene;
        static AsyncOperation _pendingOperation;
        static float _fixedAccumulator;

        /// <summary>Set by Application.Quit; the Player stops its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Where Debug.Log lines, warnings and errors go; null drops them. Warnings and errors always go to standard error too.</summary>
        public static System.IO.TextWriter LogWriter { get; set; }

        /// <summary>Raised by Reset, so other stand-ins drop their static state.</summary>
        public static event Action OnReset;

        /// <summary>
        /// Registers a scene with the other objects its scene file would hold: lines in the prefab description form
        /// ("child/path: A B", under the scene's root object).
        /// </summary>
        public static void RegisterScene(string sceneName, Type[] rootClasses, string[] objects)
        {
            _sceneTable[sceneName] = rootClasses;
            _sceneObjects[sceneName] = objects;
        }

        /// <summary>Drops every object and every pending thing, as if the player had just started.</summary>
        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                go._destroyed = true;
                foreach (Component c in go._components) c._destroyed = true;
            }
            _objects.Clear();
            _pendingDestroy.Clear();
            _delayedDestroy.Clear();
            _coroutines.Clear();
            _pendingScene = null;
            _pendingOperation = null;
            _fixedAccumulator = 0f;
            QuitRequested = false;
            SceneManagement.SceneManager._activeScene = new SceneManagement.Scene(string.Empty);
            Time.ResetClock();
            Input.ResetAll();
            Resources.ClearCache();
            Physics2D.ResetContacts();
            PlayerPrefs.Reload();
            OnReset?.Invoke();
        }

        /// <summary>Resets the world and asks for the first scene, which loads on the next Step.</summary>
        public static void Boot(string firstScene)
        {
            Reset();
            RequestScene(firstScene);
        }

        /// <summary>Runs frames for that many seconds of real (unscaled) time.</summary>
        public static void RunSeconds(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / Time.FrameLength));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>One frame: scene load, time, Start, FixedUpdate and triggers, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Step()
        {
            if (_pendingScene != null) LoadPendingScene();
            Input.BeginFrame();
            Time.Advance();
            DelayedDestroys();
            CallStart();
            _fixedAccumulator += Time.deltaTime;
            while (Time.timeScale > 0f && _fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time._inFixedStep = true;
                ForEachBehaviour("FixedUpdate");
                Time._inFixedStep = false;
                // Coroutines waiting on WaitForFixedUpdate resume here, before Physics2D.Simulate;
                // in Unity they resume after the physics step and its trigger and collision
                // messages.
                ResumeCoroutines(c => c._wait is WaitForFixedUpdate);
                Physics2D.Simulate();
            }
            ForEachBehaviour("Update");
            ResumeCoroutines(IsDueAfterUpdate);
            ForEachBehaviour("LateUpdate");
            ResumeCoroutines(c => c._wait is WaitForEndOfFrame);
            ProcessDestroys();
            Input.EndFrame();
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed && !go._building) yield return go;
            }
        }

        internal static List<GameObject> RootObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in LiveObjects())
            {
                if (go._transform._parent == null) roots.Add(go);
            }
            return roots;
        }

        internal static void LogWarning(string text)
        {
            LogWriter?.WriteLine(text);
            Console.Error.WriteLine(text);
        }

        internal static void LogError(string text)
        {
            LogWarning(text);
        }

        static void CallStart()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.IsLive || !go.activeInHierarchy) continue;
                foreach (Component c in go._components.ToArray())
                {
                    if (c._started || !c._awoken || c._destroyed || !c.IsEnabledForMessages || !go.activeInHierarchy) continue;
                    c._started = true;
                    Messages.Call(c, "Start");
                }
            }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go.IsLive || !go.activeInHierarchy) continue;
                foreach (Component c in go._components.ToArray())
                {
                    if (!c._started || c._destroyed || !c.IsEnabledForMessages || !go.activeInHierarchy) continue;
                    Messages.Call(c, message);
                }
            }
        }

        /// <summary>Sends OnApplicationPause or OnApplicationQuit style messages to every live behaviour.</summary>
        public static void SendToAll(string message, object argument)
        {
            foreach (GameObject go in LiveObjects())
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour && !c._destroyed) Messages.CallWithArgument(c, message, argument);
                }
            }
        }

        // ---- scenes ----

        internal static AsyncOperation RequestScene(string sceneName)
        {
            _pendingScene = sceneName;
            _pendingOperation = new AsyncOperation();
            return _pendingOperation;
        }

        static void LoadPendingScene()
        {
            string sceneName = _pendingScene;
            AsyncOperation op = _pendingOperation;
            _pendingScene = null;
            _pendingOperation = null;
            // Old roots are destroyed and the active scene renamed before the table is checked, so
            // an unknown scene leaves only DontDestroyOnLoad objects; Unity refuses to load a
            // scene missing from the build and keeps the current one.
            foreach (GameObject root in RootObjects())
            {
                if (!root._dontDestroyOnLoad) DestroyNow(root);
            }
            SceneManagement.SceneManager._activeScene = new SceneManagement.Scene(sceneName);
            Type[] classes;
            if (!_sceneTable.TryGetValue(sceneName, out classes))
            {
                LogError("Scene '" + sceneName + "' is not in the scene table");
            }
            else
            {
                // Each scene becomes one root object named after it, holding the registered
                // classes, with the described objects under it; a Unity scene has no object of its
                // own and can hold many roots.
                GameObject root = new GameObject(sceneName, false, true);
                foreach (Type t in classes) root.AddComponent(t);
                if (_sceneObjects.TryGetValue(sceneName, out string[] objects)) Resources.Describe(root, objects, "Scene " + sceneName);
                Placeholders.Fill(root);
                Placeholders.Activate(root);
            }
            op._isDone = true;
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f) _delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else if (!_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj);
        }

        static void DelayedDestroys()
        {
            for (int i = _delayedDestroy.Count - 1; i >= 0; i--)
            {
                if (_delayedDestroy[i].Value <= Time.time)
                {
                    ScheduleDestroy(_delayedDestroy[i].Key, 0f);
                    _delayedDestroy.RemoveAt(i);
                }
            }
        }

        static void ProcessDestroys()
        {
            while (_pendingDestroy.Count > 0)
            {
                Object[] batch = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        /// <summary>OnDisable, then OnDestroy for what had woken, then the object and its children read as null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<GameObject> subtree = new List<GameObject>();
                go.CollectSubtree(subtree);
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        if (!c._destroyed) c.Deactivate();
                    }
                }
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        if (c._awoken && !c._destroyed) Messages.Call(c, "OnDestroy");
                    }
                }
                if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
                go._transform._parent = null;
                foreach (GameObject g in subtree)
                {
                    g._destroyed = true;
                    foreach (Component c in g._components) c._destroyed = true;
                    _objects.Remove(g);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    LogError("Can't destroy Transform component of " + comp.name);
                    return;
                }
                comp.Deactivate();
                if (comp._awoken) Messages.Call(comp, "OnDestroy");
                comp._destroyed = true;
                comp._gameObject._components.Remove(comp);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { _owner = owner, _routine = routine };
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutinesOf(MonoBehaviour owner)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (ReferenceEquals(c._owner, owner)) Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c._done = true;
            _coroutines.Remove(c);
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c._routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finish(c);
                return;
            }
            object wait = c._routine.Current;
            c._wait = wait;
            c._yieldFrame = Time.frameCount;
            if (wait is WaitForSeconds ws) c._resumeAt = Time.time + ws._seconds;
            else if (wait is IEnumerator nested)
            {
                c._wait = StartCoroutine(c._owner, nested);
            }
        }

        static bool IsDueAfterUpdate(Coroutine c)
        {
            object w = c._wait;
            if (w == null) return Time.frameCount > c._yieldFrame;
            if (w is WaitForSeconds) return Time.time >= c._resumeAt;
            if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) return false;
            if (w is Coroutine other) return other._done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            return Time.frameCount > c._yieldFrame;
        }

        static void ResumeCoroutines(Predicate<Coroutine> due)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done) continue;
                if (c._owner == null || !c._owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (due(c)) Advance(c);
            }
        }
    }
}
