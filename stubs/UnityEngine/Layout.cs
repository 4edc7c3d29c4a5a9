// Stand-in for the Unity engine's scene and prefab loading and Resources: reads plain layout files (not Unity's code).
//
// Layout file form (scenes: <DataPath>/Scenes/<name>.json, prefabs: <DataPath>/Resources/<path>.json).
// A prefab file is one object; a scene file is { "objects": [ <object>, ... ] } (its roots, in order).
// An object:
//   { "name": "WalletPopup",            // default "GameObject"
//     "active": true,                   // default true
//     "tag": "Untagged", "layer": 0,    // optional
//     "position": [x, y, z],            // world position (parent already placed), or
//     "localPosition": [x, y, z],       // position relative to the parent
//     "rotation": [x, y, z],            // local euler angles in degrees
//     "scale": [x, y, z],               // local scale
//     "components": [ { "type": "<TypeName>", "<member>": <value>, ... }, ... ],
//     "children": [ <object>, ... ] }
// Every object gets a Transform; a RectTransform when its components list one ("type": "RectTransform",
// whose members are set like any component's: "sizeDelta": [w, h], "anchoredPosition": [x, y], "pivot": [x, y]).
// "type" is the simple name (a UnityEngine class wins a clash) or full name of a Component class in any loaded
// assembly. Members are set after the whole file is built, so refs may point forward; "position" is applied
// while building, before any component member (such as a parent's anchoredPosition) is set.
// A member name is looked up as a serialized field (public or [SerializeField]), then as "m_" + Name
// (the engine stand-ins keep their state so), then as a public property with a setter; "_type" names a member
// called "type" (the key "type" itself names the component's class). Values:
//   numbers, strings, bools; enums by name ("Block1", "A, B" for flags) or number;
//   [x, y] / [x, y, z] / [x, y, z, w] for Vector2/3/4, [r, g, b, a] (or [r, g, b]) for Color,
//   [x, y, w, h] for Rect, [x, y, z] euler for Quaternion;
//   { "ref": "Panel/txtIcon" }   an object of this file by path: from the file's root in a prefab ("" = the
//                                root), from a root's name in a scene ("Canvas/GameUi"); the member's type
//                                picks the GameObject, its Transform or its component of that type;
//   { "prefab": "Popups/Item" }  the prefab template at that Resources path, adapted the same way;
//   "btn_get"                    for a Sprite/Texture2D/Texture/Material/AudioClip/Font/TextAsset member:
//                                Resources.Load of that path (a blank placeholder of that name if no file);
//   [ ..., ... ]                 arrays and List<T> of any of these;
//   { "field": value, ... }      a [Serializable] class;
//   [ { "target": "Panel/Btn", "method": "OnClose" } ]   for a UnityEvent member (Button "onClick", Toggle and
//                                Slider "onValueChanged"): persistent listeners; target is an object path as for
//                                "ref" ("" = root), method a public method (no parameters, or the event's) of the
//                                first component of the target that has it.
// Example prefab:
//   { "name": "ExitPopup", "components": [ { "type": "RectTransform", "sizeDelta": [1080, 1920] },
//                                            { "type": "ExitPopup", "title": { "ref": "Title" } } ],
//     "children": [ { "name": "Title", "components": [ { "type": "Text", "text": "Quit?" } ] },
//                   { "name": "Close", "components": [ { "type": "Image", "sprite": "btn_close" },
//                         { "type": "Button", "onClick": [ { "target": "", "method": "Close" } ] } ] } ] }
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class LayoutLoader
    {
        sealed class Context
        {
            public string file;
            public bool scene;
            public readonly List<GameObject> roots = new List<GameObject>();
            public readonly List<(Component component, JObject json)> members = new List<(Component, JObject)>();
        }

        /// <summary>Builds a scene's roots, detached (the caller puts them into the world).</summary>
        internal static List<GameObject> LoadScene(string file)
        {
            var ctx = new Context { file = file, scene = true };
            JObject json = JObject.Parse(File.ReadAllText(file));
            foreach (JObject o in (json["objects"] as JArray ?? new JArray()).OfType<JObject>()) ctx.roots.Add(Build(o, null, ctx));
            SetMembers(ctx);
            return ctx.roots;
        }

        /// <summary>Builds a prefab template (never put into the world); register is called before members are set.</summary>
        internal static GameObject LoadPrefab(string file, Action<GameObject> register)
        {
            var ctx = new Context { file = file };
            GameObject root = Build(JObject.Parse(File.ReadAllText(file)), null, ctx);
            ctx.roots.Add(root);
            register(root);
            SetMembers(ctx);
            return root;
        }

        static GameObject Build(JObject o, Transform parent, Context ctx)
        {
            var components = (o["components"] as JArray ?? new JArray()).OfType<JObject>().ToList();
            bool rect = components.Any(c => (string)c["type"] == "RectTransform");
            var go = new GameObject((string)o["name"] ?? "GameObject", rect)
            {
                activeSelfValue = (bool?)o["active"] ?? true,
                tag = (string)o["tag"],
                layer = (int?)o["layer"] ?? 0
            };
            Transform t = go.transformComponent;
            t.Attach(parent);
            if (o["rotation"] is JArray r) t.localRotation = Quaternion.Euler(Vec(r));
            if (o["scale"] is JArray s) t.localScale = Vec(s);
            if (o["localPosition"] is JArray lp) t.localPosition = Vec(lp);
            if (o["position"] is JArray p) t.position = Vec(p);
            foreach (JObject c in components)
            {
                string typeName = (string)c["type"];
                Component comp;
                if (typeName == "Transform" || typeName == "RectTransform") comp = t;
                else
                {
                    Type type = TypeFinder.Find(typeName ?? "");
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError($"{ctx.file}: unknown component type '{typeName}' on {go.name}");
                        continue;
                    }
                    comp = go.NewComponent(type);
                }
                ctx.members.Add((comp, c));
            }
            foreach (JObject child in (o["children"] as JArray ?? new JArray()).OfType<JObject>()) Build(child, t, ctx);
            return go;
        }

        static Vector3 Vec(JArray a) => new Vector3(F(a, 0), F(a, 1), F(a, 2));
        static float F(JArray a, int i) => i < a.Count ? (float)a[i] : 0f;

        static void SetMembers(Context ctx)
        {
            foreach (var (component, json) in ctx.members)
                foreach (JProperty p in json.Properties())
                    if (p.Name != "type") Assign(component, p.Name, p.Value, ctx);
        }

        static void Assign(object target, string name, JToken value, Context ctx)
        {
            Type type = target.GetType();
            List<FieldInfo> fields = Cloner.SerializedFields(type).ToList();
            string alt = "m_" + char.ToUpperInvariant(name[0]) + name.Substring(1);
            if (name == "_type") name = "type";
            FieldInfo f = fields.FirstOrDefault(x => x.Name == name) ?? fields.FirstOrDefault(x => x.Name == alt);
            try
            {
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, f.GetValue(target), ctx));
                    return;
                }
                PropertyInfo prop = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (prop != null && typeof(UnityEventBase).IsAssignableFrom(prop.PropertyType))
                {
                    Convert(value, prop.PropertyType, prop.GetValue(target), ctx);
                    return;
                }
                if (prop != null && prop.CanWrite)
                {
                    prop.SetValue(target, Convert(value, prop.PropertyType, prop.CanRead ? prop.GetValue(target) : null, ctx));
                    return;
                }
                Debug.LogError($"{ctx.file}: {type.Name} has no member '{name}'");
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                Debug.LogError($"{ctx.file}: can't set {type.Name}.{name} from {value.ToString(Newtonsoft.Json.Formatting.None)}: {e.Message}");
            }
        }

        static object Convert(JToken value, Type type, object current, Context ctx)
        {
            if (value == null || value.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (value is JObject jo && jo["ref"] != null)
            {
                GameObject target = Find((string)jo["ref"], ctx);
                object adapted = Adapt(target, type);
                if (target != null && adapted == null) Debug.LogError($"{ctx.file}: '{jo["ref"]}' has no {type.Name}");
                return adapted;
            }
            if (value is JObject jp && jp["prefab"] != null) return Adapt(Resources.LoadPrefab((string)jp["prefab"]), type);
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var e = (UnityEventBase)(current ?? Activator.CreateInstance(type, true));
                foreach (JObject call in value.OfType<JObject>())
                {
                    GameObject go = Find((string)call["target"] ?? "", ctx);
                    string method = (string)call["method"];
                    Component c = go?.components.FirstOrDefault(k => k.GetType().GetMethods().Any(m => m.Name == method));
                    if (c == null) Debug.LogError($"{ctx.file}: no component with method {method} on '{call["target"]}'");
                    else e.AddPersistent(c, method);
                }
                return e;
            }
            if (typeof(Object).IsAssignableFrom(type) && value.Type == JTokenType.String)
                return Resources.Load((string)value, type);
            if (value is JArray arr)
            {
                float G(int i) => i < arr.Count ? (float)arr[i] : 0f;
                if (type == typeof(Vector2)) return new Vector2(G(0), G(1));
                if (type == typeof(Vector3)) return new Vector3(G(0), G(1), G(2));
                if (type == typeof(Vector4)) return new Vector4(G(0), G(1), G(2), G(3));
                if (type == typeof(Color)) return new Color(G(0), G(1), G(2), arr.Count > 3 ? G(3) : 1f);
                if (type == typeof(Quaternion)) return Quaternion.Euler(G(0), G(1), G(2));
                if (type == typeof(Rect)) return new Rect(G(0), G(1), G(2), G(3));
                if (type.IsArray)
                {
                    Type et = type.GetElementType();
                    Array a = Array.CreateInstance(et, arr.Count);
                    for (int i = 0; i < arr.Count; i++) a.SetValue(Convert(arr[i], et, null, ctx), i);
                    return a;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type et = type.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (JToken item in arr) list.Add(Convert(item, et, null, ctx));
                    return list;
                }
            }
            if (type.IsEnum)
                return value.Type == JTokenType.String ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, (long)value);
            if (value is JObject fields && Cloner.IsPlainSerializable(type))
            {
                object o = current ?? Activator.CreateInstance(type, true);
                foreach (JProperty p in fields.Properties()) Assign(o, p.Name, p.Value, ctx);
                return o;
            }
            return value.ToObject(type);
        }

        static GameObject Find(string path, Context ctx)
        {
            path = path.Trim('/');
            GameObject found = null;
            if (!ctx.scene) found = path.Length == 0 ? ctx.roots[0] : ctx.roots[0].transformComponent.Find(path)?.gameObjectRef;
            else
            {
                int cut = path.IndexOf('/');
                string first = cut < 0 ? path : path.Substring(0, cut);
                foreach (GameObject root in ctx.roots.Where(r => r.name == first))
                {
                    found = cut < 0 ? root : root.transformComponent.Find(path.Substring(cut + 1))?.gameObjectRef;
                    if (found != null) break;
                }
            }
            if (found == null) Debug.LogError($"{ctx.file}: no object at path '{path}'");
            return found;
        }

        internal static object Adapt(GameObject go, Type type)
        {
            if (go == null) return null;
            if (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return type.IsInstanceOfType(go.transformComponent) ? go.transformComponent : null;
            return go.GetComponent(type);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return (Object)LayoutLoader.Adapt(LoadPrefab(path), type);
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(Object)) return LoadPrefab(path) ?? (Object)LoadText(path);
            return Placeholder(type, path);
        }

        internal static void ClearCache()
        {
            prefabs.Clear();
            assets.Clear();
        }

        /// <summary>The template of a prefab layout, built once per path; null when there is no file.</summary>
        internal static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject cached) && cached != null) return cached;
            string file = Path.Combine(Engine.DataPath, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            return LayoutLoader.LoadPrefab(file, root => prefabs[path] = root);
        }

        static TextAsset LoadText(string path)
        {
            if (assets.TryGetValue((typeof(TextAsset), path), out Object cached)) return (TextAsset)cached;
            foreach (string ext in new[] { ".json", ".txt", ".bytes", ".csv", ".xml" })
            {
                string file = Path.Combine(Engine.DataPath, "Resources", path + ext);
                if (!File.Exists(file)) continue;
                var asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                assets[(typeof(TextAsset), path)] = asset;
                return asset;
            }
            return null;
        }

        /// <summary>A blank asset named after the path's last part, the same object for the same path.</summary>
        static Object Placeholder(Type type, string path)
        {
            if (assets.TryGetValue((type, path), out Object cached)) return cached;
            string name = Path.GetFileName(path);
            Object asset;
            if (type == typeof(Sprite)) asset = Sprite.Blank(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) asset = new Texture2D(100, 100) { name = name };
            else if (type == typeof(Material)) asset = new Material((Material)null) { name = name };
            else if (type.GetConstructor(Type.EmptyTypes) != null) asset = (Object)Activator.CreateInstance(type);
            else return null;
            asset.name = name;
            assets[(type, path)] = asset;
            return asset;
        }
    }
}
