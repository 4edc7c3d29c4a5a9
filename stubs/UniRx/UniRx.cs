// Stand-in for the UniRx reactive library (own code, not UniRx's): reactive properties, engine-time timers, subscriptions.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    /// <summary>A value that tells its subscribers its current value on subscribe and then each change.</summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        private T value;
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        /// <summary>Setting the same value again does not notify.</summary>
        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                foreach (IObserver<T> o in observers.ToArray()) o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            Subscription s = new Subscription(() => observers.Remove(observer));
            if (observer is Subscription.Observer<T> own) own.subscription = s;
            observer.OnNext(value);
            return s;
        }

        public override string ToString()
        {
            return value == null ? "null" : value.ToString();
        }
    }

    /// <summary>Timers on engine time (scaled, paused while Time.timeScale is 0).</summary>
    public static class Observable
    {
        /// <summary>Sends 0 once dueTime has passed, then ends.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new TimerObservable((float)dueTime.TotalSeconds, -1f);
        }

        /// <summary>Sends 0, 1, 2, ... once every period.</summary>
        public static IObservable<long> Interval(TimeSpan period)
        {
            return new TimerObservable((float)period.TotalSeconds, (float)period.TotalSeconds);
        }

        private class TimerObservable : IObservable<long>
        {
            private readonly float due;
            private readonly float period;

            public TimerObservable(float due, float period)
            {
                this.due = due;
                this.period = period;
            }

            public IDisposable Subscribe(IObserver<long> observer)
            {
                UniRxRunner.Timer timer = new UniRxRunner.Timer { due = due, period = period, observer = observer };
                UniRxRunner.Instance.timers.Add(timer);
                Subscription s = new Subscription(() => timer.stopped = true);
                if (observer is Subscription.Observer<long> own) own.subscription = s;
                return s;
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new Subscription.Observer<T>(onNext));
        }
    }

    public static class DisposableExtensions
    {
        /// <summary>Ends the subscription when the component's game object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            if (disposable is Subscription s) s.Owner = component;
            // Disposal here waits for the runner's next Update after the component compares equal
            // to null, whereas UniRx disposes from a destroy trigger on the game object; a
            // Subscription.Observer stops getting values before that, through Subscription.Alive.
            UniRxRunner.Instance.watched.Add(new KeyValuePair<Component, IDisposable>(component, disposable));
            return disposable;
        }
    }

    /// <summary>A subscription; after Dispose, or once its owner object is destroyed, no more values arrive.</summary>
    internal class Subscription : IDisposable
    {
        private Action onDispose;
        internal bool disposed;
        private Component owner;
        private bool hasOwner;

        internal Subscription(Action onDispose)
        {
            this.onDispose = onDispose;
        }

        internal Component Owner
        {
            set
            {
                owner = value;
                hasOwner = true;
            }
        }

        /// <summary>False once disposed or once the owner is gone (then it disposes itself).</summary>
        internal bool Alive
        {
            get
            {
                if (!disposed && hasOwner && owner == null) Dispose();
                return !disposed;
            }
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            if (onDispose != null) onDispose();
            onDispose = null;
        }

        internal class Observer<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            internal Subscription subscription;

            internal Observer(Action<T> onNext)
            {
                this.onNext = onNext;
            }

            public void OnNext(T value)
            {
                if (subscription != null && !subscription.Alive) return;
                onNext(value);
            }

            public void OnError(Exception error)
            {
                throw error;
            }

            public void OnCompleted()
            {
            }
        }
    }

    /// <summary>The hidden object whose Update runs the timers and ends subscriptions of destroyed owners.</summary>
    internal class UniRxRunner : MonoBehaviour
    {
        internal class Timer
        {
            public float due;
            public float period;
            public float passed;
            public long count;
            public bool stopped;
            public IObserver<long> observer;
        }

        internal readonly List<Timer> timers = new List<Timer>();
        internal readonly List<KeyValuePair<Component, IDisposable>> watched = new List<KeyValuePair<Component, IDisposable>>();

        private static UniRxRunner instance;

        internal static UniRxRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("[UniRx]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<UniRxRunner>();
                }
                return instance;
            }
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            foreach (Timer t in timers.ToArray())
            {
                if (t.stopped) continue;
                t.passed += dt;
                while (!t.stopped && t.passed >= t.due - 1e-4f)
                {
                    long value = t.count++;
                    t.passed -= t.due;
                    if (t.period > 0f) t.due = t.period;
                    else t.stopped = true;
                    try
                    {
                        t.observer.OnNext(value);
                        if (t.stopped) t.observer.OnCompleted();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("UniRx: timer subscriber failed: " + e);
                        t.stopped = true;
                    }
                }
            }
            timers.RemoveAll(t => t.stopped);
            watched.RemoveAll(w =>
            {
                if (w.Key != null) return false;
                w.Value.Dispose();
                return true;
            });
        }
    }
}
