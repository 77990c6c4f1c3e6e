// Stand-in for UnityEngine.Input: keys, mouse and touches that the Player (or a test) feeds in for coming frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's key codes is defined here, with Unity's numeric values. Keys such
    /// as the function keys and modifiers are absent.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    /// <summary>
    /// Only fingerId and phase exist here; Unity's Touch also carries position, deltaPosition and
    /// more. The pointer position is read from mousePosition instead.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Unlike Unity's Input, this stub has no GetKey, GetKeyUp, GetMouseButton or GetAxis. Only the
    /// frame a key or button went down or up is tracked, not whether it is held.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        static readonly List<Touch> _touches = new List<Touch>();
        static readonly List<List<Action>> _script = new List<List<Action>>();
        static Vector3 _mousePosition;

        internal static void ResetAll()
        {
            _down.Clear();
            _up.Clear();
            _touches.Clear();
            _script.Clear();
            _mousePosition = Vector3.zero;
        }

        static void At(int frame, Action change)
        {
            while (_script.Count <= frame) _script.Add(new List<Action>());
            _script[frame].Add(change);
        }

        /// <summary>A key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key)
        {
            At(0, () => _down.Add(key));
            At(1, () => _up.Add(key));
        }

        /// <summary>A tap at screen point (x, y): touch and left button down in the next frame, up in the one after.</summary>
        public static void Tap(float x, float y)
        {
            Vector2 p = new Vector2(x, y);
            At(0, () => { SetPointer(p, TouchPhase.Began); _down.Add(KeyCode.Mouse0); });
            At(1, () => { SetPointer(p, TouchPhase.Ended); _up.Add(KeyCode.Mouse0); });
        }

        /// <summary>A drag from one point to another over that many frames of movement.</summary>
        public static void Drag(float x1, float y1, float x2, float y2, int frames)
        {
            frames = Math.Max(1, frames);
            Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2);
            Vector2 step = (to - from) / frames;
            At(0, () => { SetPointer(from, TouchPhase.Began); _down.Add(KeyCode.Mouse0); });
            for (int i = 1; i <= frames; i++)
            {
                Vector2 p = from + step * i;
                At(i, () => SetPointer(p, TouchPhase.Moved));
            }
            At(frames + 1, () => { SetPointer(to, TouchPhase.Ended); _up.Add(KeyCode.Mouse0); });
        }

        static void SetPointer(Vector2 p, TouchPhase phase)
        {
            _mousePosition = new Vector3(p.x, p.y, 0f);
            _touches.Clear();
            _touches.Add(new Touch { fingerId = 0, phase = phase });
        }

        internal static void BeginFrame()
        {
            _down.Clear();
            _up.Clear();
            _touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < _touches.Count; i++)
            {
                Touch t = _touches[i];
                t.phase = TouchPhase.Stationary;
                _touches[i] = t;
            }
            if (_script.Count == 0) return;
            List<Action> now = _script[0];
            _script.RemoveAt(0);
            foreach (Action a in now) a();
        }

        internal static void EndFrame()
        {
        }

        /// <summary>True while fed input is still waiting for its frames.</summary>
        public static bool HasPendingInput
        {
            get { return _script.Count > 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return _down.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return _up.Contains(KeyCode.Mouse0 + button);
        }

        public static Vector3 mousePosition
        {
            get { return _mousePosition; }
        }

        public static int touchCount
        {
            get { return _touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }
    }
}
