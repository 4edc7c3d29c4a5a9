// Stand-in for the Unity engine's coroutines and yield instructions (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal bool done;
        internal object waitingOn;      // the last yielded value
        internal int resumeFrame;       // earliest frame to resume in
        internal double resumeAt;       // WaitForSeconds: game time to resume at
        internal bool endOfFrame;

        internal bool Runs(IEnumerator e) => root == e || stack.Contains(e);
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// Progress is only 0 or 1 in this stub; Unity reports values in between while the
        /// operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;

        internal void Complete() => isDone = true;
    }

    /// <summary>Runs the coroutines of all behaviours.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear()
        {
            foreach (Coroutine c in running) c.done = true;
            running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner == null || !owner.gameObjectRef.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner?.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName, root = routine };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in running)
                if (c.owner == (object)owner && !c.done && which(c)) c.done = true;
        }

        /// <summary>Steps the coroutine until its next yield and records what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false, failed = true;
                Engine.Call(() =>
                {
                    more = top.MoveNext();
                    failed = false;
                });
                if (failed) co.done = true;
                if (co.done) return;
                if (!more)
                {
                    // a finished nested routine returns to its caller at once
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                Wait(co, y);
                return;
            }
        }

        static void Wait(Coroutine co, object y)
        {
            co.waitingOn = y;
            co.resumeFrame = Engine.frameCount + 1;
            co.endOfFrame = false;
            co.resumeAt = 0;
            switch (y)
            {
                case WaitForSeconds w:
                    co.resumeAt = Engine.time + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.endOfFrame = true;
                    co.resumeFrame = Engine.inEndOfFrame ? Engine.frameCount + 1 : Engine.frameCount;
                    break;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Engine.frameCount < co.resumeFrame) return false;
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Engine.time + 1e-6 >= co.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.endOfFrame != endOfFrame) continue;
                if (co.owner.destroyed || !co.owner.gameObjectRef.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co)) Advance(co);
            }
            running.RemoveAll(c => c.done);
        }
    }
}
