// Stand-in for the Unity engine's UnityEngine.Events: UnityEvent and UnityAction (not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners in two lists: persistent ones (set by the layout loader, copied and re-pointed by
    /// Instantiate, kept by RemoveAllListeners) and runtime ones (AddListener). Persistent first.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<(Object target, string method)> persistent = new List<(Object, string)>();

        public int GetPersistentEventCount() => persistent.Count;
        public Object GetPersistentTarget(int index) => persistent[index].target;
        public string GetPersistentMethodName(int index) => persistent[index].method;

        internal void AddPersistent(Object target, string method) => persistent.Add((target, method));

        /// <summary>A copy with the persistent listeners re-pointed through map (runtime listeners are not copied).</summary>
        internal UnityEventBase CloneWith(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (target, method) in persistent) copy.persistent.Add((map(target), method));
            return copy;
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (var (target, method) in persistent.ToArray())
            {
                if (target == null) continue;
                MethodInfo m = FindMethod(target.GetType(), method, args);
                if (m == null)
                {
                    Debug.LogError($"Listener method {method} not found on {target.GetType().Name}");
                    continue;
                }
                try
                {
                    m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        /// <summary>
        /// Matches by name and argument count only, preferring a method whose count equals the
        /// arguments over a parameterless one; Unity's persistent calls also record a call mode and
        /// the argument types, which this stub does not keep.
        /// </summary>
        internal static MethodInfo FindMethod(Type type, string name, object[] args) =>
            type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(m => m.Name == name && (m.GetParameters().Length == 0 || m.GetParameters().Length == args.Length))
                .OrderByDescending(m => m.GetParameters().Length == args.Length ? 1 : 0)
                .FirstOrDefault();

        public override string ToString() => $"{GetType().Name} ({persistent.Count} persistent)";
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            InvokePersistent(Array.Empty<object>());
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
