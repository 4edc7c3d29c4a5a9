// Stand-in for the Unity engine's renderers, camera, canvas, particles, animator and audio components (not Unity's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        [SerializeField] bool m_Enabled = true;
        Material instance;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";

        /// <summary>The renderer's own copy of its material (made on first use, as in Unity).</summary>
        public Material material
        {
            get
            {
                if (instance == null || instance != m_Material)
                    instance = m_Material = m_Material == null
                        ? new Material((Material)null) { name = "Default-Material" }
                        : new Material(m_Material) { name = m_Material.name + " (Instance)" };
                return instance;
            }
            set => instance = m_Material = value;
        }

        public Material sharedMaterial { get => m_Material; set => m_Material = value; }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public sealed class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;

        /// <summary>The sprite's size times lossyScale, centred on the position.</summary>
        public override Bounds bounds
        {
            get
            {
                // The box is centred on the transform position and only scaled, so the sprite's
                // pivot and the object's rotation are ignored. Unity's renderer bounds follow the
                // pivot and the rotated sprite.
                Vector2 s = sprite != null ? sprite.rect.size / sprite.pixelsPerUnit : Vector2.zero;
                return new Bounds(transform.position, Vector3.Scale(s, transform.lossyScale));
            }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] List<Vector3> m_Positions = new List<Vector3>();

        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
                m_Positions.RemoveRange(value, m_Positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count) Debug.LogError($"LineRenderer.SetPosition index {index} out of bounds");
            else m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    /// <summary>
    /// Plays for duration seconds of game time (or until stopped when loop); with playOnAwake it starts
    /// whenever its object becomes active. Defaults: duration 1, loop off, playOnAwake on.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] float m_Duration = 1f;
        [SerializeField] bool m_Loop = false;
        [SerializeField] bool m_PlayOnAwake = true;
        double playedAt = double.NaN;
        bool wasActive;

        public bool isPlaying => !double.IsNaN(playedAt) && (m_Loop || Engine.time < playedAt + m_Duration - 1e-6);

        internal void SyncActive(bool active)
        {
            if (active && !wasActive && m_PlayOnAwake) playedAt = Engine.time;
            if (!active) playedAt = double.NaN;
            wasActive = active;
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren) =>
            withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.playedAt = Engine.time;
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.playedAt = double.NaN;
        }
    }

    /// <summary>Records what it is told: parameters, triggers and the state played (nothing animates).</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        string state = "";

        /// <summary>
        /// Triggers stay set here until ResetTrigger is called, because no transition ever uses
        /// them up as in Unity.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        /// <summary>
        /// Only the state name is kept; layer and normalizedTime are ignored here, while Unity uses
        /// them to choose the layer and the start point within the state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => state = stateName;
    }

    /// <summary>Keeps its playing state; a clip lasts its length of game time unless loop.</summary>
    public sealed class AudioSource : Behaviour
    {
        double playedAt = double.NaN;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float volume { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool mute { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;

        public bool isPlaying => !double.IsNaN(playedAt) && clip != null && (loop || Engine.time < playedAt + clip.length - 1e-6);

        public void Play() => playedAt = Engine.time;
        public void Stop() => playedAt = double.NaN;
        /// <summary>
        /// Plays nothing and leaves isPlaying as it was in this stub, unlike Unity, which plays the
        /// given clip once at volumeScale alongside whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }
    }

    /// <summary>
    /// An orthographic camera at its transform (rotation ignored): the view is 2 * orthographicSize
    /// world units high and aspect times that wide, over the whole 1080 x 1920 screen.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public Color backgroundColor { get; set; } = Color.black;

        /// <summary>
        /// Always true and read-only here, unlike Unity, whose camera can be switched to
        /// perspective.
        /// </summary>
        public bool orthographic => true;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main =>
            Engine.AllObjects().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            float h = orthographicSize * 2, w = h * aspect;
            return new Vector3(p.x + (v.x - 0.5f) * w, p.y + (v.y - 0.5f) * h, p.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            float h = orthographicSize * 2, w = h * aspect;
            return new Vector3((world.x - p.x) / w + 0.5f, (world.y - p.y) / h + 0.5f, world.z - p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public sealed class Canvas : Behaviour
    {
        [field: SerializeField] public bool overrideSorting { get; set; }
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";
        [field: SerializeField] public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        /// <summary>Without a camera the canvas is in screen pixels; with one, the point goes through it.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            Vector3 local = rect.InverseTransformPoint(new Vector3(world.x, world.y, rect.position.z));
            return rect.rect.Contains(local);
        }
    }
}
