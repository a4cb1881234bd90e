// Stand-in for Unity's UnityEngine.GameObject: components, hierarchy activity, tags, layers, messages, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        internal bool m_Active = true;
        Transform m_Transform;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            m_Transform = new Transform();
            Attach(m_Transform);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                    if (!t.gameObject.m_Active) return false;
                return !destroyed;
            }
        }

        /// <summary>Activating runs pending Awake and OnEnable in the subtree; deactivating sends OnDisable and stops its coroutines.</summary>
        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) Engine.Activate(this);
            else Engine.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            Engine.RegisterComponent(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Creates the component (non-public constructors allowed), fills the serializer defaults, then Awake/OnEnable if the object is live.</summary>
        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Serialization.FillDefaults(c, 0);
            if (c is MonoBehaviour) Engine.Wake((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)c;
            return null;
        }

        /// <summary>Self first, then children depth-first; inactive objects are skipped.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in m_Transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> result) where T : Component
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T && !c.destroyed) result.Add((T)c);
            foreach (Transform child in go.m_Transform.children) Collect(child.gameObject, includeInactive, result);
        }

        /// <summary>Calls the method on every MonoBehaviour of this (active) object; an IEnumerator result is started as a coroutine.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = activeInHierarchy && Messages.SendToObject(this, methodName, true, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>SendMessage to this object and every active descendant.</summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            List<GameObject> targets = new List<GameObject>();
            ActiveSubtree(this, targets);
            bool found = false;
            foreach (GameObject go in targets)
                found |= Messages.SendToObject(go, methodName, true, parameter);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static void ActiveSubtree(GameObject go, List<GameObject> list)
        {
            if (!go.activeInHierarchy) return;
            list.Add(go);
            foreach (Transform child in go.m_Transform.children) ActiveSubtree(child.gameObject, list);
        }

        /// <summary>The first active scene object of that name.</summary>
        public static GameObject Find(string name)
        {
            // Only an object whose whole name matches is found, so a name containing '/' is
            // compared literally here, while Unity reads such a name as a path down the hierarchy.
            foreach (GameObject go in Engine.objects)
                if (go.name == name && Engine.IsLive(go)) return go;
            return null;
        }

        /// <summary>Every active scene object with that tag.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            // Any tag string is accepted here, so a tag that is not defined gives an empty array,
            // while Unity throws for a tag missing from its tag list.
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && Engine.IsLive(go)) result.Add(go);
            return result.ToArray();
        }
    }
}
