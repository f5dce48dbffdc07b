// Stand-in for the Unity engine API (UnityEngine): plain behaviour that lets the game's scripts run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// Position, rotation and scale of an object, and its place among its parent's children.
    public class Transform : Component
    {
        /// <summary>
        /// Stub fields; most Transform lines behave as Unity's do.
        /// </summary>
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        /// The object's own x axis in world space.
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 lossyScale
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        /// A point in this transform's local space to world space.
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return ReferenceEquals(m_Parent, null) ? p : m_Parent.TransformPoint(p);
        }

        /// A world point to this transform's local space.
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = ReferenceEquals(m_Parent, null) ? point : m_Parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(p.x / m_LocalScale.x, p.y / m_LocalScale.y, p.z / m_LocalScale.z);
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent)) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (!ReferenceEquals(m_Parent, null)) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (!ReferenceEquals(parent, null)) parent.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 ps = ReferenceEquals(parent, null) ? Vector3.one : parent.lossyScale;
                m_LocalScale = new Vector3(worldScale.x / ps.x, worldScale.y / ps.y, worldScale.z / ps.z);
            }
            bool nowActive = gameObject.activeInHierarchy;
            if (!wasActive && nowActive) Lifecycle.Activate(gameObject);
            else if (wasActive && !nowActive) Lifecycle.Deactivate(gameObject);
        }

        /// A child by name.
        public Transform Find(string name)
        {
            // Only direct children are searched, and the name must match whole, so a path such as
            // "a/b" finds nothing here, whereas Unity's Find follows a slash-separated path down
            // through descendants.
            foreach (Transform child in m_Children)
                if (child.gameObject.name == name) return child;
            return null;
        }

        [Obsolete("FindChild has been deprecated. Use Find instead")]
        public Transform FindChild(string name) { return Find(name); }

        /// <summary>
        /// A transform with no parent throws a NullReferenceException here, while Unity gives its
        /// index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // Root transforms have no sibling list in this stub, so the call throws for them,
            // unlike Unity, which reorders the scene roots.
            List<Transform> siblings = m_Parent.m_Children;
            siblings.Remove(this);
            siblings.Insert(Math.Min(index, siblings.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// Moves along the transform's own axes (Space.Self).
        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        /// Rotates by Euler angles around the transform's own axes (Space.Self).
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    /// The Transform of a UI object (AddComponent replaces the Transform with it).
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        /// With the default centre anchors this is the local position.
        public Vector3 anchoredPosition3D { set { localPosition = value; } }
    }
}
