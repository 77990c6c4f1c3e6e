// Stand-in for DOTween's hidden runner component: advances every live tween once a frame on the engine's loop.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent _instance;
        static readonly List<Tween> _tweens = new List<Tween>();

        internal static void Register(Tween t)
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<DOTweenComponent>();
            }
            _tweens.Add(t);
        }

        void Update()
        {
            if (_instance != this) return;
            float dt = Time.deltaTime;
            float unscaledDt = Time.unscaledDeltaTime;
            foreach (Tween t in _tweens.ToArray())
            {
                if (!t.active || t.isSequenced) continue;
                if (t.TargetGone)
                {
                    t.DoKill(false);
                    continue;
                }
                // Tweens advance only here, in Update, by scaled or unscaled frame time; DOTween's
                // late, fixed and manual update types are not modelled.
                t.Advance(t.isIndependentUpdate ? unscaledDt : dt);
            }
            _tweens.RemoveAll(t => !t.active || t.isSequenced);
        }

        // Destroying the runner drops every live tween with it.
        void OnDestroy()
        {
            if (ReferenceEquals(_instance, this)) DropAll();
        }

        internal static void DropAll()
        {
            _instance = null;
            foreach (Tween t in _tweens) t.active = false;
            _tweens.Clear();
        }
    }
}
