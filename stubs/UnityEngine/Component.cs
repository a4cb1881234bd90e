// Stand-in for Unity's UnityEngine.Component and Behaviour: the part of a GameObject, with Unity 4's shortcut properties.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        /// <summary>Unity 4 shortcuts: the Collider / Renderer on the same GameObject, or null.</summary>
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        /// <summary>Unity 4's deprecated Component.active: the GameObject's activeInHierarchy.</summary>
        public bool active { get { return m_GameObject.activeInHierarchy; } }

        internal override string GetName() { return (object)m_GameObject != null ? m_GameObject.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if ((object)m_GameObject != null) m_GameObject.name = value;
            else base.SetName(value);
        }

        public T GetComponent<T>() where T : Component
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>A disabled behaviour gets no Start, Update or LateUpdate; switching sends OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour) Engine.EnabledChanged((MonoBehaviour)this);
            }
        }
    }
}
