// Stand-in for Unity's UnityEngine.Object: names, "Unity null" after Destroy, Instantiate, Destroy, DontDestroyOnLoad.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;

        internal readonly int id = ++lastId;
        internal bool destroyed;
        string m_Name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value; }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Deep clone of a GameObject's hierarchy (or of a Component's GameObject, returning the cloned component).</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Serialization.Instantiate(original, position, rotation);
        }

        /// <summary>Destroyed at the end of the frame (OnDisable, OnDestroy); compares equal to null from then on.</summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            if ((object)go != null) go.keepOnLoad = true;
        }
    }
}
