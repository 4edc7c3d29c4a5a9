// Stand-in for the DOTween tween library (own code, not DOTween's): the tween classes and their settings.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        FastBeyond360,
        LocalAxisAdd
    }

    /// <summary>A running animation, advanced on engine time by the hidden runner.</summary>
    public abstract class Tween
    {
        internal float elapsed;
        internal bool unscaled;
        internal bool killed;
        internal bool completed;
        internal bool autoKill = true;
        internal bool inSequence;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal Action onUpdate;
        internal Action onComplete;

        /// <summary>Length of one loop in seconds.</summary>
        internal abstract float Duration { get; }

        /// <summary>Shows the state at loopTime (0..Duration) of loop number loopIndex.</summary>
        internal abstract void Render(float loopTime, int loopIndex);

        /// <summary>False when the object being animated is gone (tween then stops quietly).</summary>
        internal virtual bool TargetAlive { get { return true; } }

        public void Kill()
        {
            killed = true;
        }

        public bool IsPlaying()
        {
            return !killed && !completed;
        }

        /// <summary>Moves the tween to the given total time; returns true once it has finished.</summary>
        internal bool Goto(float time)
        {
            if (killed || completed) return true;
            if (!TargetAlive)
            {
                killed = true;
                return true;
            }
            elapsed = time;
            float d = Duration;
            bool done;
            if (d <= 0f)
            {
                done = true;
                Render(0f, 0);
            }
            else
            {
                done = loops >= 0 && time >= d * loops - 1e-4f;
                if (done)
                {
                    Render(d, Math.Max(loops - 1, 0));
                }
                else
                {
                    int loopIndex = (int)(time / d);
                    Render(time - loopIndex * d, loopIndex);
                }
            }
            if (onUpdate != null) onUpdate();
            if (done)
            {
                completed = true;
                if (onComplete != null) onComplete();
            }
            return done;
        }

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InBack:
                    const float s = 1.70158f;
                    return t * t * ((s + 1f) * t - s);
            }
            return t;
        }
    }

    /// <summary>A tween from one value to another.</summary>
    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> apply;
        private readonly UnityEngine.Object target;
        private readonly bool hasTarget;
        private bool begun;

        /// <summary>begin captures the start value when the tween first runs; apply shows eased progress 0..1.</summary>
        internal Tweener(float duration, Action begin, Action<float> apply, UnityEngine.Object target)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            this.target = target;
            hasTarget = !ReferenceEquals(target, null);
        }

        internal override float Duration { get { return duration; } }

        internal override bool TargetAlive { get { return !hasTarget || target != null; } }

        internal override void Render(float loopTime, int loopIndex)
        {
            if (!begun)
            {
                begun = true;
                if (begin != null) begin();
            }
            float t = duration <= 0f ? 1f : Math.Min(Math.Max(loopTime / duration, 0f), 1f);
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) t = 1f - t;
            apply(Eased(t));
        }
    }

    /// <summary>Tweens and callbacks played one after another.</summary>
    public class Sequence : Tween
    {
        private class Entry
        {
            public float at;
            public Tween tween;
            public Action callback;
            public bool done;
        }

        private readonly List<Entry> entries = new List<Entry>();
        private float duration;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal override float Duration { get { return duration; } }

        public Sequence Append(Tween t)
        {
            DOTween.Runner.Remove(t);
            t.inSequence = true;
            entries.Add(new Entry { at = duration, tween = t });
            duration += t.Duration * Math.Max(t.loops, 1);
            return this;
        }

        public Sequence AppendCallback(Action callback)
        {
            entries.Add(new Entry { at = duration, callback = callback });
            return this;
        }

        /// <summary>
        /// Render never reads ease or loopType, so SetEase and Yoyo have no effect on a Sequence.
        /// Each entry's done flag is never cleared, so a looped sequence plays its entries only on
        /// the first loop. DOTween eases the whole sequence timeline and replays it on every loop.
        /// </summary>
        internal override void Render(float loopTime, int loopIndex)
        {
            foreach (Entry e in entries)
            {
                if (e.done || loopTime < e.at - 1e-4f) continue;
                if (e.tween != null)
                {
                    e.done = e.tween.Goto(loopTime - e.at);
                }
                else
                {
                    e.done = true;
                    if (e.callback != null) e.callback();
                }
            }
        }
    }

    /// <summary>Chained settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>loops -1 repeats for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnUpdate<T>(this T t, Action action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>true: runs on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        /// <summary>
        /// The flag is stored but nothing reads it, so the runner drops a finished tween either
        /// way. In DOTween, autoKill false keeps a completed tween alive so it can be played again.
        /// </summary>
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween
        {
            t.autoKill = autoKill;
            return t;
        }
    }
}
