// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not Unity's code).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef?.transformComponent;

        public override string name
        {
            get => gameObjectRef?.name;
            set { if (gameObjectRef != null) gameObjectRef.name = value; }
        }

        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }
        public bool CompareTag(string t) => gameObjectRef.CompareTag(t);

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
        public Component[] GetComponents(Type type) => gameObjectRef.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => gameObjectRef.GetComponentInParent(type);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken;      // Awake sent
        internal bool enabledSent; // OnEnable sent, OnDisable not yet
        internal bool started;     // Start sent

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObjectRef != null) Engine.RefreshBehaviour(this);
            }
        }

        public bool isActiveAndEnabled => enabledSent;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// A null routine makes Coroutines.Start return null here with no error, whereas Unity's
        /// StartCoroutine throws a NullReferenceException.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Engine.Send(this, methodName, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started on {name}");
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.Runs(routine));
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

    }
}
