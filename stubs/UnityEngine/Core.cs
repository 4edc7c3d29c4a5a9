// Stand-in for the Unity engine's Time, Random, Debug, Application, Screen, Input and KeyCode (not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.time;
        /// <summary>
        /// Each frame lasts exactly FrameTime (0.02 s) times timeScale here, whatever wall time
        /// passed; Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => Engine.FrameTime * Engine.timeScale;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
        /// <summary>Unscaled game time (frames keep pace with the wall clock when Engine.RealTime).</summary>
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static int frameCount => Engine.frameCount;

        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = Math.Max(0f, value);
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        /// <summary>
        /// System.Random gives a different sequence from Unity's generator for the same seed.
        /// </summary>
        public static void InitState(int seed) => rng = new System.Random(seed);

        /// <summary>min inclusive, max exclusive (min when max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
    }

    /// <summary>Writes to stdout with a "[Log] ", "[Warning] ", "[Error] " or "[Exception] " prefix.</summary>
    public static class Debug
    {
        static readonly object gate = new object();

        public static void Log(object message) => Write("[Log] ", message, false);
        /// <summary>
        /// The context is ignored here; Unity uses it to link the log entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write("[Warning] ", message, false);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write("[Error] ", message, true);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Write("[Exception] ", exception, true);

        static void Write(string prefix, object message, bool error)
        {
            string text = message?.ToString() ?? "Null";
            lock (gate)
            {
                Console.Out.WriteLine(prefix + text);
                if (error) Engine.Errors.Add(text);
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public static class Application
    {
        /// <summary>
        /// Only sets Engine.QuitRequested; the process keeps running, unlike Unity's player, which
        /// exits.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;

        /// <summary>Env GAME_SAVE_DIR, else &lt;Engine.DataPath&gt;/save.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Engine.DataPath, "save") : dir;
            }
        }

        public static string dataPath => Engine.DataPath;
        public static bool isPlaying => true;

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size in this stub; Unity reports the real screen or window.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>
    /// Mouse and keys as the Engine feeds them: Engine.Tap presses the left button for one frame
    /// (released the next; several taps take a frame each), Engine.PressKey holds a key for one frame;
    /// axes come from SetAxis.
    /// </summary>
    public static class Input
    {
        static readonly Queue<Vector3> taps = new Queue<Vector3>();
        static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown, mouseHeld, mouseUp;
        static Vector3 mousePos;

        public static Vector3 mousePosition => mousePos;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        /// <summary>
        /// Keys are down for a single frame here, so GetKey equals GetKeyDown; in Unity GetKey
        /// stays true for as long as the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>Not Unity: GetAxis gives this value for the axis until it is set again.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void QueueTap(Vector3 p) => taps.Enqueue(p);
        internal static void QueueKey(KeyCode k) => queuedKeys.Add(k);

        internal static void NextFrame()
        {
            mouseUp = mouseHeld;
            mouseDown = mouseHeld = false;
            if (taps.Count > 0)
            {
                mousePos = taps.Dequeue();
                mouseDown = mouseHeld = true;
            }
            keysDown = new HashSet<KeyCode>(queuedKeys);
            queuedKeys.Clear();
        }

        internal static void Clear()
        {
            taps.Clear();
            queuedKeys.Clear();
            axes.Clear();
            keysDown.Clear();
            mouseDown = mouseHeld = mouseUp = false;
            mousePos = Vector3.zero;
        }
    }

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
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
