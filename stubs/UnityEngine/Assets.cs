// Stand-in for the Unity engine's assets: Sprite, Texture2D, Material, AudioClip, TextAsset (not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A texture whose pixels are really kept (all clear at first).</summary>
    public sealed class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = "";
        }

        Color[] Pixels => pixels ??= new Color[width * height];

        /// <summary>
        /// Coordinates outside the texture are clamped to the edge here whatever the wrap mode;
        /// Unity clamps or repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => Pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color;
        }

        public Color[] GetPixels() => (Color[])Pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != width * height) throw new ArgumentException("Array size must be width * height");
            pixels = (Color[])colors.Clone();
        }

        /// <summary>
        /// Apply does nothing here, since the pixels only ever live in this array; Unity uploads
        /// them to the GPU.
        /// </summary>
        public void Apply() { }
    }

    /// <summary>A rect of a texture; rect.size / pixelsPerUnit world units.</summary>
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }   // in pixels, as in Unity
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite
        {
            texture = texture,
            rect = rect,
            pivot = Vector2.Scale(pivot, rect.size),
            pixelsPerUnit = pixelsPerUnit,
            name = texture != null ? texture.name : ""
        };

        /// <summary>The placeholder art: 1 x 1 world unit (100 x 100 pixels at 100 per unit), pivot at the centre.</summary>
        internal static Sprite Blank(string name)
        {
            Sprite s = Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }

    /// <summary>Keeps the properties set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Material(Material source)
        {
            name = source?.name ?? "";
            if (source != null)
                foreach (var p in source.props) props[p.Key] = p.Value;
        }

        public Color color { get => Get("_Color", Color.white); set => props["_Color"] = value; }
        public Texture mainTexture { get => Get<Texture>("_MainTex", null); set => props["_MainTex"] = value; }

        T Get<T>(string key, T fallback) => props.TryGetValue(key, out object v) && v is T t ? t : fallback;

        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTextureOffset(string name, Vector2 value) => props[name + "_offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_offset", Vector2.zero);
    }

    /// <summary>A silent clip one second long.</summary>
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports one second in this stub; Unity gives the clip's real length.
        /// </summary>
        public float length => 1f;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text ?? ""; }

        public string text { get; }
        public override string ToString() => text;
    }
}
