// Stand-in for the Unity engine's Transform and RectTransform (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentRef != null ? parentRef.TransformPoint(localPos) : localPos;
            set => localPos = parentRef != null ? parentRef.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parentRef != null ? parentRef.rotation * localRot : localRot;
            set => localRot = parentRef != null ? Quaternion.Inverse(parentRef.rotation) * value : value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 lossyScale => parentRef != null ? Vector3.Scale(parentRef.lossyScale, localScl) : localScl;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localRot * Vector3.Scale(localScl, p) + localPos;
            return parentRef != null ? parentRef.TransformPoint(v) : v;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentRef != null ? parentRef.InverseTransformPoint(p) : p;
            v = Quaternion.Inverse(localRot) * (v - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        // ---- hierarchy ----

        public Transform parent
        {
            get => parentRef;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentRef != null) t = t.parentRef;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentRef) return;
            for (Transform t = p; t != null; t = t.parentRef)
                if (t == this) return;
            bool wasActive = gameObjectRef.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parentRef != null ? parentRef.lossyScale : Vector3.one;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (p != null && p.gameObjectRef.inWorld && !gameObjectRef.inWorld) Engine.Enter(gameObjectRef);
            else if (gameObjectRef.activeInHierarchy != wasActive) Engine.Refresh(gameObjectRef);
        }

        /// <summary>Moves this under p (last child) without messages or keeping world values.</summary>
        internal void Attach(Transform p)
        {
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObjectRef.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex() => parentRef != null ? parentRef.children.IndexOf(this) : Engine.RootIndex(gameObjectRef);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here, unlike Unity, where SetSiblingIndex also
            // reorders root objects within the scene.
            if (parentRef == null) return;
            List<Transform> list = parentRef.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>Swaps this plain Transform for a RectTransform (AddComponent&lt;RectTransform&gt;).</summary>
        internal RectTransform ReplaceWithRect()
        {
            var r = new RectTransform { gameObjectRef = gameObjectRef, localPos = localPos, localRot = localRot, localScl = localScl };
            r.parentRef = parentRef;
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(this)] = r;
            foreach (Transform c in children) { c.parentRef = r; r.children.Add(c); }
            children.Clear();
            GameObject go = gameObjectRef;
            go.components[go.components.IndexOf(this)] = r;
            go.transformComponent = r;
            destroyed = true;
            return r;
        }

        internal virtual void CopyTo(Transform t)
        {
            t.localPos = localPos;
            t.localRot = localRot;
            t.localScl = localScl;
        }
    }

    /// <summary>
    /// A UI transform. Anchors are taken as both at the parent's centre, so anchoredPosition is the
    /// local x,y; the rect is sizeDelta around the pivot.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        Vector2 size = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }

        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            if (t is RectTransform r)
            {
                r.size = size;
                r.pivot = pivot;
            }
        }
    }
}
