// Stand-in for Unity's UnityEngine.Bounds (an axis-aligned box).
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 m_Min;
        Vector3 m_Max;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Min = center - size * 0.5f;
            m_Max = center + size * 0.5f;
        }

        public Vector3 center { get { return (m_Min + m_Max) * 0.5f; } }
        public Vector3 size { get { return m_Max - m_Min; } }

        /// <summary>Grows the box to take the point in.</summary>
        public void Encapsulate(Vector3 point)
        {
            m_Min = new Vector3(Mathf.Min(m_Min.x, point.x), Mathf.Min(m_Min.y, point.y), Mathf.Min(m_Min.z, point.z));
            m_Max = new Vector3(Mathf.Max(m_Max.x, point.x), Mathf.Max(m_Max.y, point.y), Mathf.Max(m_Max.z, point.z));
        }

        /// <summary>True when the boxes overlap or touch.</summary>
        public bool Intersects(Bounds bounds)
        {
            return m_Min.x <= bounds.m_Max.x && bounds.m_Min.x <= m_Max.x
                && m_Min.y <= bounds.m_Max.y && bounds.m_Min.y <= m_Max.y
                && m_Min.z <= bounds.m_Max.z && bounds.m_Min.z <= m_Max.z;
        }
    }
}
