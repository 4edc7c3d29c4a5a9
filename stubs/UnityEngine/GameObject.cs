// Stand-in for the Unity engine's GameObject (not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform transformComponent;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool inWorld;      // part of the running scene (not a prefab template, not being built)
        internal bool keepOnLoad;   // DontDestroyOnLoad
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false)
        {
            Engine.Enter(this);
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            Engine.Enter(this);
            foreach (Type t in components) AddComponent(t);
        }

        /// <summary>A detached object, not yet in the scene (used by Instantiate and the layout loader).</summary>
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transformComponent = rect ? new RectTransform() : new Transform();
            transformComponent.gameObjectRef = this;
            components.Add(transformComponent);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        /// <summary>
        /// Stores any integer; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get => tagValue;
            // Null or empty becomes Untagged and any other string is accepted, whereas Unity
            // throws a UnityException for a tag not defined in the tag manager.
            set => tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        /// <summary>
        /// A plain string comparison; Unity logs an error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string t) => tagValue == t;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                if (!inWorld || destroyed) return false;
                for (Transform t = transformComponent; t != null; t = t.parentRef)
                    if (!t.gameObjectRef.activeSelfValue) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transformComponent;
            if (type == typeof(RectTransform))
                return transformComponent as RectTransform ?? transformComponent.ReplaceWithRect();
            Component c = NewComponent(type);
            if (inWorld) Engine.ComponentAdded(c);
            return c;
        }

        /// <summary>Adds a component without any messages (for Instantiate and the loader).</summary>
        internal Component NewComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component[] GetComponents(Type type) =>
            components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            (T)(object)Collect(typeof(T), includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Collect(typeof(T), includeInactive).Cast<T>().ToArray();

        IEnumerable<Component> Collect(Type type, bool includeInactive)
        {
            // a template (not in the scene) counts its own active flags
            if (!includeInactive && (inWorld ? !activeInHierarchy : !activeSelfValue)) yield break;
            foreach (Component c in GetComponents(type)) yield return c;
            foreach (Transform child in transformComponent.children.ToArray())
                foreach (Component c in child.gameObjectRef.Collect(type, includeInactive))
                    yield return c;
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        /// <summary>
        /// Walks up from this object without checking active state, while Unity by default skips
        /// components on inactive GameObjects.
        /// </summary>
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformComponent; t != null; t = t.parentRef)
            {
                Component c = t.gameObjectRef.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                string path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                foreach (GameObject root in Engine.Roots())
                    if (root.activeSelfValue && root.name == path.Substring(0, cut))
                    {
                        Transform t = root.transform.Find(path.Substring(cut + 1));
                        if (t != null && t.gameObjectRef.activeInHierarchy) return t.gameObjectRef;
                    }
                return null;
            }
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }
}
