// Stand-in for the SaveGamePro save library (own code, not SaveGamePro's): values saved as JSON files under Application.persistentDataPath/SaveGamePro.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    /// <summary>
    /// One JSON file per identifier. A GameObject is saved with its name, active state, tag, local
    /// position/rotation/scale, its components' serializable fields (public or [SerializeField],
    /// not references to engine objects) and its children; a Transform as position, rotation and
    /// scale; a Texture2D as width, height and pixels; anything else as its serializable fields.
    /// </summary>
    public static class SaveGame
    {
        private static readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            Converters = { new EngineValueConverter() },
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        });

        public static void Save<T>(string identifier, T value)
        {
            JToken token;
            if (value is GameObject go) token = SaveObject(go);
            else if (value is Transform t) token = SaveTransform(t);
            else if (value is Texture2D tex) token = SaveTexture(tex);
            else token = value == null ? JValue.CreateNull() : JToken.FromObject(value, json);
            string path = PathOf(identifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, token.ToString(Formatting.Indented));
        }

        /// <summary>A new object made from the save; default(T) when nothing was saved.</summary>
        public static T Load<T>(string identifier)
        {
            JToken token = Read(identifier);
            if (token == null) return default(T);
            object result;
            if (typeof(T) == typeof(GameObject))
            {
                GameObject go = new GameObject();
                LoadObject(token, go);
                result = go;
            }
            else if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                GameObject go = new GameObject();
                LoadTransform(token, go.transform);
                result = go.transform;
            }
            else if (typeof(T) == typeof(Texture2D))
            {
                Texture2D tex = new Texture2D((int)token["width"], (int)token["height"]);
                LoadTexture(token, tex);
                result = tex;
            }
            else
            {
                result = token.ToObject<T>(json);
            }
            return (T)result;
        }

        /// <summary>Puts the saved state into an existing object; missing children and components are made.</summary>
        public static void LoadInto<T>(string identifier, T value)
        {
            JToken token = Read(identifier);
            if (token == null || value == null) return;
            if (value is GameObject go) LoadObject(token, go);
            else if (value is Transform t) LoadTransform(token, t);
            else if (value is Texture2D tex) LoadTexture(token, tex);
            else
            {
                using (JsonReader reader = token.CreateReader()) json.Populate(reader, value);
            }
        }

        private static string PathOf(string identifier)
        {
            return Path.Combine(Application.persistentDataPath, "SaveGamePro", identifier + ".json");
        }

        private static JToken Read(string identifier)
        {
            string path = PathOf(identifier);
            return File.Exists(path) ? JToken.Parse(File.ReadAllText(path)) : null;
        }

        private static JObject SaveObject(GameObject go)
        {
            Transform t = go.transform;
            JObject obj = new JObject
            {
                ["name"] = go.name,
                ["active"] = go.activeSelf,
                ["tag"] = go.tag,
                ["localPosition"] = JToken.FromObject(t.localPosition, json),
                ["localRotation"] = JToken.FromObject(t.localRotation, json),
                ["localScale"] = JToken.FromObject(t.localScale, json)
            };
            JArray components = new JArray();
            foreach (Component c in go.GetComponents(typeof(Component)))
            {
                if (c == null || c is Transform) continue;
                JObject fields = new JObject();
                foreach (FieldInfo f in FieldsResolver.SerializedFields(c.GetType()))
                {
                    try
                    {
                        object v = f.GetValue(c);
                        fields[f.Name] = v == null ? JValue.CreateNull() : JToken.FromObject(v, json);
                    }
                    catch (Exception)
                    {
                        // A value that cannot be written as JSON is left out.
                    }
                }
                components.Add(new JObject { ["type"] = c.GetType().FullName, ["fields"] = fields });
            }
            obj["components"] = components;
            JArray children = new JArray();
            for (int i = 0; i < t.childCount; i++) children.Add(SaveObject(t.GetChild(i).gameObject));
            obj["children"] = children;
            return obj;
        }

        private static void LoadObject(JToken obj, GameObject go)
        {
            go.name = (string)obj["name"];
            go.tag = (string)obj["tag"] ?? "Untagged";
            Transform t = go.transform;
            t.localPosition = obj["localPosition"].ToObject<Vector3>(json);
            t.localRotation = obj["localRotation"].ToObject<Quaternion>(json);
            t.localScale = obj["localScale"].ToObject<Vector3>(json);

            // The n-th saved component of a type goes into the n-th such component, made when missing.
            Dictionary<Type, int> seen = new Dictionary<Type, int>();
            foreach (JToken entry in (JArray)obj["components"] ?? new JArray())
            {
                Type type = FindType((string)entry["type"]);
                if (type == null || !typeof(Component).IsAssignableFrom(type)) continue;
                int n;
                seen.TryGetValue(type, out n);
                seen[type] = n + 1;
                List<Component> existing = new List<Component>();
                foreach (Component c in go.GetComponents(type))
                {
                    if (c.GetType() == type) existing.Add(c);
                }
                Component component = n < existing.Count ? existing[n] : go.AddComponent(type);
                JObject fields = entry["fields"] as JObject;
                if (component == null || fields == null) continue;
                foreach (FieldInfo f in FieldsResolver.SerializedFields(type))
                {
                    JToken v = fields[f.Name];
                    if (v == null) continue;
                    try
                    {
                        f.SetValue(component, v.ToObject(f.FieldType, json));
                    }
                    catch (Exception)
                    {
                        // A value that no longer fits the field keeps the field as it is.
                    }
                }
            }

            // The n-th saved child goes into the n-th child, made when missing.
            JArray children = (JArray)obj["children"] ?? new JArray();
            for (int i = 0; i < children.Count; i++)
            {
                GameObject child;
                if (i < t.childCount)
                {
                    child = t.GetChild(i).gameObject;
                }
                else
                {
                    child = new GameObject((string)children[i]["name"]);
                    child.transform.SetParent(t, false);
                }
                LoadObject(children[i], child);
            }
            go.SetActive(obj["active"] == null || (bool)obj["active"]);
        }

        private static JObject SaveTransform(Transform t)
        {
            return new JObject
            {
                ["position"] = JToken.FromObject(t.position, json),
                ["rotation"] = JToken.FromObject(t.rotation, json),
                ["localScale"] = JToken.FromObject(t.localScale, json)
            };
        }

        private static void LoadTransform(JToken obj, Transform t)
        {
            t.position = obj["position"].ToObject<Vector3>(json);
            t.rotation = obj["rotation"].ToObject<Quaternion>(json);
            t.localScale = obj["localScale"].ToObject<Vector3>(json);
        }

        private static JObject SaveTexture(Texture2D tex)
        {
            JArray pixels = new JArray();
            foreach (Color c in tex.GetPixels())
            {
                pixels.Add(c.r);
                pixels.Add(c.g);
                pixels.Add(c.b);
                pixels.Add(c.a);
            }
            return new JObject
            {
                ["name"] = tex.name,
                ["width"] = tex.width,
                ["height"] = tex.height,
                ["pixels"] = pixels
            };
        }

        /// <summary>The texture must have the saved size.</summary>
        private static void LoadTexture(JToken obj, Texture2D tex)
        {
            int width = (int)obj["width"];
            int height = (int)obj["height"];
            if (tex.width != width || tex.height != height)
                throw new InvalidOperationException("SaveGame: the texture is " + tex.width + "x" + tex.height
                    + ", the save is " + width + "x" + height);
            float[] p = obj["pixels"].ToObject<float[]>();
            Color[] colors = new Color[width * height];
            for (int i = 0; i < colors.Length && i * 4 + 3 < p.Length; i++)
                colors[i] = new Color(p[i * 4], p[i * 4 + 1], p[i * 4 + 2], p[i * 4 + 3]);
            tex.name = (string)obj["name"];
            tex.SetPixels(colors);
            tex.Apply();
        }

        private static Type FindType(string fullName)
        {
            if (fullName == null) return null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }
    }

    /// <summary>Writes objects as their serializable fields only (public or [SerializeField], no engine object references).</summary>
    internal class FieldsResolver : DefaultContractResolver
    {
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour)
                 && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(UnityEngine.Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Storable(f.FieldType)) continue;
                    fields.Add(f);
                }
            }
            return fields;
        }

        private static bool Storable(Type type)
        {
            if (type.IsArray) return Storable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Storable(type.GetGenericArguments()[0]);
            if (typeof(UnityEngine.Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
            return !type.IsInterface && !type.IsPointer && type != typeof(object);
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return SerializedFields(objectType).ConvertAll(f => (MemberInfo)f);
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            p.Readable = true;
            p.Writable = true;
            return p;
        }
    }

    /// <summary>Writes Vector2/3/4, Quaternion and Color as arrays of numbers.</summary>
    internal class EngineValueConverter : JsonConverter
    {
        public override bool CanConvert(Type t)
        {
            return t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Quaternion) || t == typeof(Color);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            float[] a;
            if (value is Vector2 v2) a = new[] { v2.x, v2.y };
            else if (value is Vector3 v3) a = new[] { v3.x, v3.y, v3.z };
            else if (value is Vector4 v4) a = new[] { v4.x, v4.y, v4.z, v4.w };
            else if (value is Quaternion q) a = new[] { q.x, q.y, q.z, q.w };
            else
            {
                Color c = (Color)value;
                a = new[] { c.r, c.g, c.b, c.a };
            }
            writer.WriteStartArray();
            foreach (float f in a) writer.WriteValue(f);
            writer.WriteEndArray();
        }

        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            float[] a = JArray.Load(reader).ToObject<float[]>();
            if (t == typeof(Vector2)) return new Vector2(a[0], a[1]);
            if (t == typeof(Vector3)) return new Vector3(a[0], a[1], a[2]);
            if (t == typeof(Vector4)) return new Vector4(a[0], a[1], a[2], a[3]);
            if (t == typeof(Quaternion)) return new Quaternion(a[0], a[1], a[2], a[3]);
            return new Color(a[0], a[1], a[2], a[3]);
        }
    }
}
