// Stand-in for the Unity engine's player loop: object lifecycle, messages, frames (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Drives the stand-in engine from a start program or a test. Not part of Unity.
    /// Frame order in Step: pending scene load, Start of new behaviours, FixedUpdate, Update,
    /// coroutines, LateUpdate, end-of-frame coroutines, deferred destroys.
    /// </summary>
    public static class Engine
    {
        public static string DataPath = AppContext.BaseDirectory;
        public static bool RealTime = true;
        public const float FrameTime = 0.02f;
        public static bool QuitRequested;

        /// <summary>Every Debug.LogError / LogException and every exception caught in a message or coroutine.</summary>
        public static readonly List<string> Errors = new List<string>();

        internal static double time, unscaledTime;
        internal static int frameCount;
        internal static float timeScale = 1f;
        internal static bool inEndOfFrame;
        internal static string pendingScene;
        internal static string activeScene = "";

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Behaviour> startQueue = new List<Behaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(Object obj, double at)> delayedDestroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrameEnd;
        static bool earlyInitDone, lateInitDone;

        public static void Reset()
        {
            foreach (GameObject root in Roots().ToList()) DestroyNow(root);
            objects.Clear();
            behaviours.Clear();
            startQueue.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            Coroutines.Clear();
            WebRequests.Clear();
            Input.Clear();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1f;
            pendingScene = null;
            activeScene = "";
            QuitRequested = false;
            Errors.Clear();
        }

        public static void LoadScene(string name)
        {
            SceneManager.LoadScene(name);
            RunPendingSceneLoad();
        }

        public static void Step()
        {
            frameCount++;
            // Game time grows by exactly FrameTime per Step, however long the Step took; Unity
            // adds the measured frame time.
            unscaledTime += 0.02;
            time += 0.02 * timeScale;
            Input.NextFrame();
            WebRequests.Poll();
            RunPendingSceneLoad();
            RunStarts();
            // FixedUpdate runs exactly once per Step here; Unity runs it zero or more times per
            // frame to keep pace with fixedDeltaTime.
            SendAll("FixedUpdate");
            SendAll("Update");
            Coroutines.Resume(false);
            SendAll("LateUpdate");
            inEndOfFrame = true;
            Coroutines.Resume(true);
            inEndOfFrame = false;
            RunDestroys();
            Pace();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Tap(float x, float y) => Input.QueueTap(new Vector3(x, y, 0));
        public static void PressKey(KeyCode key) => Input.QueueKey(key);

        public static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToList();

        public static string PathOf(Transform t)
        {
            var parts = new List<string>();
            for (; t != null; t = t.parentRef) parts.Insert(0, t.gameObjectRef.name);
            return string.Join("/", parts);
        }

        internal static IEnumerable<GameObject> Roots() =>
            objects.Where(g => !g.destroyed && g.transformComponent.parentRef == null).ToList();

        internal static int RootIndex(GameObject go) => Roots().ToList().IndexOf(go);

        internal static void RunPendingSceneLoad()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            // Scenes are JSON files under DataPath/Scenes in this stub, read through LayoutLoader,
            // rather than Unity's built scenes.
            string path = Path.Combine(DataPath, "Scenes", name + ".json");
            if (!File.Exists(path))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: no file {path}");
                return;
            }
            // Both init passes wait for the first scene load whose file exists, so with no scene
            // loaded no RuntimeInitializeOnLoadMethod ever runs; in Unity they run at startup
            // around the first scene.
            RunInitMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
            foreach (GameObject root in Roots())
                if (!root.keepOnLoad) DestroyNow(root);
            objects.RemoveAll(g => g.destroyed);
            activeScene = name;
            List<GameObject> roots = LayoutLoader.LoadScene(path);
            foreach (GameObject root in roots) Enter(root);
            RunInitMethods(RuntimeInitializeLoadType.AfterSceneLoad);
        }

        static void RunInitMethods(RuntimeInitializeLoadType when)
        {
            bool early = when == RuntimeInitializeLoadType.BeforeSceneLoad;
            if (early ? earlyInitDone : lateInitDone) return;
            if (early) earlyInitDone = true;
            else lateInitDone = true;
            foreach (MethodInfo m in TypeFinder.AllTypes()
                         .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
            {
                var a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                if (a == null || m.GetParameters().Length != 0) continue;
                // Every load type but AfterSceneLoad falls in the early pass, in reflection order,
                // whereas Unity runs its earlier load types each at its own stage in a set order.
                if ((a.loadType != RuntimeInitializeLoadType.AfterSceneLoad) == early) Call(() => m.Invoke(null, null));
            }
        }

        // ---- lifecycle ----

        /// <summary>Puts a detached tree into the scene and sends Awake/OnEnable where it is active.</summary>
        internal static void Enter(GameObject root)
        {
            var list = new List<GameObject>();
            Collect(root, list);
            foreach (GameObject go in list)
            {
                if (go.inWorld) continue;
                go.inWorld = true;
                objects.Add(go);
                foreach (Component c in go.components)
                    if (c is Behaviour b) behaviours.Add(b);
            }
            Refresh(root);
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transformComponent.children) Collect(c.gameObjectRef, list);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                RefreshBehaviour(b);
            }
            else if (c is ParticleSystem ps) ps.SyncActive(c.gameObjectRef.activeInHierarchy);
        }

        /// <summary>Brings every behaviour under go in line with its active state (Awake, OnEnable, OnDisable).</summary>
        internal static void Refresh(GameObject go)
        {
            if (!go.inWorld || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b) RefreshBehaviour(b);
                else if (c is ParticleSystem ps) ps.SyncActive(go.activeInHierarchy);
            }
            if (!go.activeInHierarchy)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) Coroutines.Stop(mb, co => true);
            foreach (Transform child in go.transformComponent.children.ToArray()) Refresh(child.gameObjectRef);
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            GameObject go = b.gameObjectRef;
            if (b.destroyed || !go.inWorld) return;
            if (go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = go.activeInHierarchy && b.enabled && !b.destroyed;
            if (on && !b.enabledSent)
            {
                b.enabledSent = true;
                if (!b.started) startQueue.Add(b);
                Send(b, "OnEnable");
            }
            else if (!on && b.enabledSent)
            {
                b.enabledSent = false;
                Send(b, "OnDisable");
            }
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                Behaviour[] batch = startQueue.ToArray();
                startQueue.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.destroyed || b.started || !b.enabledSent) continue;
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
            }
        }

        static void SendAll(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.enabledSent && b.started && !b.destroyed && FindMessage(b.GetType(), message) != null) Send(b, message);
        }

        /// <summary>Calls the most-derived method of that name (any access) with no argument or with arg.</summary>
        internal static object Send(Component target, string message, object arg = null)
        {
            MethodInfo m = FindMessage(target.GetType(), message);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            object result = null;
            Call(() => result = m.Invoke(target, args));
            return result;
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            messageCache[(type, name)] = found;
            return found;
        }

        /// <summary>Runs game code; an exception is logged (as Unity does) and the frame goes on.</summary>
        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject");
                return;
            }
            if (t > 0)
            {
                delayedDestroys.Add((obj, time + t));
                return;
            }
            if (obj.destroyPending) return;
            obj.destroyPending = true;
            destroyQueue.Add(obj);
        }

        static void RunDestroys()
        {
            for (int i = delayedDestroys.Count - 1; i >= 0; i--)
                if (time + 1e-6 >= delayedDestroys[i].at)
                {
                    Destroy(delayedDestroys[i].obj, 0);
                    delayedDestroys.RemoveAt(i);
                }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var list = new List<GameObject>();
                Collect(go, list);
                foreach (GameObject g in list) g.destroyPending = true;
                if (go.inWorld)
                {
                    foreach (GameObject g in list)
                        foreach (Component c in g.components.ToArray())
                            Disable(c);
                    foreach (GameObject g in list)
                        foreach (Component c in g.components.ToArray())
                            if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
                }
                go.transformComponent.Attach(null);
                foreach (GameObject g in list)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject");
            }
            else if (obj is Component c)
            {
                if (c.gameObjectRef.inWorld)
                {
                    Disable(c);
                    if (c is Behaviour b && b.awoken) Send(b, "OnDestroy");
                }
                c.gameObjectRef.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Disable(Component c)
        {
            if (c is MonoBehaviour mb) Coroutines.Stop(mb, co => true);
            if (c is Behaviour b && b.enabledSent && !b.destroyed)
            {
                b.enabledSent = false;
                Send(b, "OnDisable");
            }
        }

        /// <summary>Sends OnApplicationPause(paused) to every enabled behaviour, as when the app goes to or leaves the background.</summary>
        public static void Pause(bool paused)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.enabledSent && !b.destroyed && FindMessage(b.GetType(), "OnApplicationPause") != null)
                    Send(b, "OnApplicationPause", paused);
        }

        static void Pace()
        {
            if (RealTime || WebRequests.InFlight)
            {
                // Wall-clock pacing applies only when RealTime is set or a request is in flight;
                // otherwise Steps follow one another at once while game time still grows by
                // FrameTime each.
                double wait = lastFrameEnd + FrameTime - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            lastFrameEnd = clock.Elapsed.TotalSeconds;
        }

        internal static double WallSeconds => clock.Elapsed.TotalSeconds;
    }

    /// <summary>Finds game and engine types by simple or full name in the loaded assemblies.</summary>
    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        static List<Type> all;

        /// <summary>Types of the game's assemblies (the ones beside the program are loaded first).</summary>
        internal static IEnumerable<Type> AllTypes()
        {
            if (all != null) return all;
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                if (Skip(Path.GetFileNameWithoutExtension(dll))) continue;
                try { AssemblyLoadContext.Default.LoadFromAssemblyName(AssemblyName.GetAssemblyName(dll)); }
                catch (Exception) { }
            }
            all = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic || Skip(a.GetName().Name)) continue;
                try { all.AddRange(a.GetTypes()); }
                catch (ReflectionTypeLoadException e) { all.AddRange(e.Types.Where(t => t != null)); }
            }
            return all;
        }

        static bool Skip(string n) =>
            n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" ||
            n.StartsWith("xunit") || n.StartsWith("testhost") || n == "Newtonsoft.Json" || n.StartsWith("NuGet");

        internal static Type Find(string name)
        {
            if (cache.TryGetValue(name, out Type found) && found != null) return found;
            found = AllTypes().FirstOrDefault(t => t.FullName == name)
                    ?? AllTypes().Where(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                        .OrderBy(t => t.Namespace?.StartsWith("UnityEngine") == true ? 0 : 1).FirstOrDefault()
                    ?? AllTypes().FirstOrDefault(t => t.Name == name);
            cache[name] = found;
            return found;
        }
    }
}
