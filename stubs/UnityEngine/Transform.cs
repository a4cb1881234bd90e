// Stand-in for Unity's UnityEngine.Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // This multiplies the parent scales axis by axis and ignores the rotations between
            // levels, so it can differ from Unity when a rotated child sits under a non-uniform
            // parent scale, because Unity derives lossyScale from the world matrix.
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>Setting keeps the world position, rotation and (approximately) scale; activity changes send their messages.</summary>
        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (ReferenceEquals(value, m_Parent)) return;
                bool was = gameObject.activeInHierarchy;
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                if ((object)m_Parent != null) m_Parent.children.Remove(this);
                m_Parent = value;
                if ((object)value != null) value.children.Add(this);
                position = pos;
                rotation = rot;
                if ((object)value != null)
                {
                    Vector3 ps = value.lossyScale;
                    scale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
                }
                m_LocalScale = scale;
                bool now = gameObject.activeInHierarchy;
                if (was != now)
                {
                    if (now) Engine.Activate(gameObject);
                    else Engine.Deactivate(gameObject);
                }
            }
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if ((object)m_Parent != null) position = m_Parent.InverseTransformPoint(position);
            Vector3 p = Quaternion.Inverse(m_LocalRotation) * (position - m_LocalPosition);
            return new Vector3(p.x / m_LocalScale.x, p.y / m_LocalScale.y, p.z / m_LocalScale.z);
        }

        /// <summary>Euler rotation in self space.</summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>Moves in self space.</summary>
        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }

        /// <summary>Turns +Z toward the point, world up kept up.</summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
        }

        /// <summary>Index-based, so children reparented during the loop do not throw.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        /// <summary>The world box of a local box (center, size) under this transform.</summary>
        internal Bounds WorldBox(Vector3 center, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Bounds b = new Bounds(TransformPoint(center - h), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(TransformPoint(center + new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z)));
            return b;
        }
    }
}
