// Stand-in for the DOTween tween library (own code, not DOTween's): tween creation and the per-frame runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>Tweens a float from the getter's value (read when the tween starts) to endValue.</summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Add(new Tweener(duration, () => from = getter(), e => setter(from + (endValue - from) * e), null));
        }

        /// <summary>Tweens an int from the getter's value to endValue (rounded to whole numbers).</summary>
        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(new Tweener(duration, () => from = getter(),
                e => setter((int)Math.Round(from + (endValue - from) * (double)e)), null));
        }

        /// <summary>Calls setter with values going from startValue to endValue.</summary>
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            return Add(new Tweener(duration, null, e => setter(startValue + (endValue - startValue) * e), null));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Runner.Add(tween);
            return tween;
        }

        /// <summary>The hidden object whose Update plays the tweens; made again if it was destroyed.</summary>
        internal static DOTweenRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<DOTweenRunner>();
                }
                return runner;
            }
        }

        private static DOTweenRunner runner;
    }

    /// <summary>Plays every running tween once a frame (scaled or unscaled time as each tween asks).</summary>
    internal class DOTweenRunner : MonoBehaviour
    {
        private readonly List<Tween> tweens = new List<Tween>();

        internal void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        private void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.killed && !t.completed)
                {
                    float dt = t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                    try
                    {
                        t.Goto(t.elapsed + dt);
                    }
                    catch (Exception e)
                    {
                        // Like DOTween's safe mode: a failing tween is stopped, the game goes on.
                        Debug.LogWarning("DOTween: tween stopped after an error: " + e);
                        t.killed = true;
                    }
                }
                if (t.killed || t.completed) tweens.Remove(t);
            }
        }
    }
}
