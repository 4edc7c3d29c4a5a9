// Stand-in for the Unity engine's Instantiate: clones a hierarchy and its serialized fields (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Copies what Unity would serialize: fields that are public or [SerializeField], not [NonSerialized],
    /// not static/readonly, of a value type, string, enum, UnityEngine.Object, UnityEvent, [Serializable]
    /// class, or an array/List of those (as new collections). References into the cloned hierarchy are
    /// re-pointed at the copy; other fields keep what the component's constructor gave them.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObjectRef;
            if (source == null)
            {
                Object asset = original is Material m ? new Material(m) : original.CloneShallow();
                asset.name = original.name + "(Clone)";
                return asset;
            }

            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            Transform t = clone.transformComponent, st = source.transformComponent;
            t.Attach(parent);
            if (pos.HasValue)
            {
                t.position = pos.Value;
                t.rotation = rot.Value;
            }
            else if (parent == null || worldStays)
            {
                t.position = st.position;
                t.rotation = st.rotation;
            }
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            if (parent == null || parent.gameObjectRef.inWorld) Engine.Enter(clone);
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transformComponent is RectTransform)
            {
                activeSelfValue = source.activeSelfValue,
                tag = source.tag,
                layer = source.layer
            };
            source.transformComponent.CopyTo(copy.transformComponent);
            map[source] = copy;
            map[source.transformComponent] = copy.transformComponent;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed) map[c] = copy.NewComponent(c.GetType());
            foreach (Transform child in source.transformComponent.children)
                CloneTree(child.gameObjectRef, map).transformComponent.Attach(copy.transformComponent);
            return copy;
        }

        /// <summary>The fields Unity serializes, from the most derived class down to Component.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly &&
                        IsSerializable(f.FieldType))
                        yield return f;
        }

        internal static bool IsSerializable(Type t)
        {
            // Every value type passes, while Unity serializes a custom struct only when it is
            // marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Recursing into the element type lets jagged arrays and lists of lists through, which
            // Unity does not serialize.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return IsPlainSerializable(t);
        }

        internal static bool IsPlainSerializable(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) &&
            t.Namespace?.StartsWith("System") != true;

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null field stays null in the copy, while Unity's serializer gives a plain
                // [Serializable] class field a new default instance.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case UnityEventBase e:
                    return e.CloneWith(o => o != null && map.TryGetValue(o, out Object m) ? m : o);
                case Array a:
                    Type et = type.IsArray ? type.GetElementType() : a.GetType().GetElementType();
                    Array arr = Array.CreateInstance(et, a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), et, map, depth), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    Type lt = value.GetType().GetGenericArguments()[0];
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, lt, map, depth));
                    return copy;
            }
            // Past depth 7 the original instance is shared rather than copied; Unity's serializer
            // stops at a nesting depth of ten.
            if (value.GetType().IsValueType || depth > 7 || !IsPlainSerializable(value.GetType())) return value;
            object nested = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, nested, map, depth + 1);
            return nested;
        }
    }
}
