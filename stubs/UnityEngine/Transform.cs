// Stand-in for the Unity engine: Transform (the hierarchy, Find by name and path, positions) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        /// <summary>
        /// Keeps each object's parent, children and local position, rotation and scale, works out
        /// world values by walking up the parents, and tells the engine when an object becomes or
        /// stops being a scene root or changes whether it is active in the hierarchy.
        /// </summary>
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal bool m_Rows;   // a list whose rows the code makes (scene table "rows"): a missing child is not made blank
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        // ---- hierarchy ----
        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else Engine.UnregisterRoot(gameObject);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else Engine.RegisterRoot(gameObject);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive) Engine.OnActiveChanged(gameObject, isActive);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public Transform root
        {
            get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index) { return m_Children[index]; }






        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

        // Find a child by name, or a path of names separated by '/'. On a placeholder (an object that
        // stands for part of a scene or prefab file) a missing child is made as a blank object.
        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_Children)
                    if (!c.m_Destroyed && c.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!t.gameObject.m_Placeholder || t.m_Destroyed || t.m_Rows) return null;
                    // Unity's Find gives null for any missing child; this stub makes one instead
                    // when the parent is a placeholder that is neither destroyed nor a rows list.
                    next = Placeholders.MakeBlankChild(t, part);
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (m_Destroyed) yield break;
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            yield return gameObject;
            foreach (var c in m_Children.ToArray())
                foreach (var g in c.SelfAndDescendants(includeInactive)) yield return g;
        }

        // ---- placement ----
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }


        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent == null) return m_LocalScale;
                var p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }


        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }




        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            var q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

    }

    public enum Space { World, Self }

    public partial class RectTransform : Transform { }
}
