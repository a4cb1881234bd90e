// Stand-in for Unity's serializer: the defaults a new component's fields get, and the deep copy Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // Unity's serializer reads the [Serializable]/[NonSerialized] flags

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The engine's own bookkeeping lives on these; their fields are never copied.</summary>
        static bool IsBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>A [Serializable] class of the game's own (not generic, not a UnityEngine.Object, not from System).</summary>
        static bool IsUserSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && !(t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System.")));
        }

        static object New(Type t)
        {
            return t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>
        /// Every public or [SerializeField] field that is null becomes "" (string), an empty array or List, or a
        /// new [Serializable] object filled the same way (7 levels deep at most, as Unity).
        /// </summary>
        internal static void FillDefaults(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); !IsBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(target);
                    if (v == null)
                    {
                        if (ft == typeof(string)) v = "";
                        else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (IsList(ft)) v = Activator.CreateInstance(ft);
                        else if (IsUserSerializable(ft)) v = New(ft);
                        else continue;
                        f.SetValue(target, v);
                    }
                    if (IsUserSerializable(v.GetType())) FillDefaults(v, depth + 1);
                }
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component) source = ((Component)original).gameObject;
            // Anything other than a GameObject or Component, for instance a ScriptableObject,
            // throws here, while Unity's Object.Instantiate clones it.
            if ((object)source == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            if (root.m_Active) Engine.Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.tag = source.tag;
            go.m_Active = source.m_Active;
            map[source] = go;
            map[source.transform] = go.transform;
            Transform t = go.transform, st = source.transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if ((object)parent != null)
            {
                t.m_Parent = parent.transform;
                parent.transform.children.Add(t);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children) CloneTree(child.gameObject, go, map);
            return go;
        }

        /// <summary>
        /// Copies every instance field below the engine's base classes. References into the cloned hierarchy are
        /// re-pointed, other UnityEngine.Objects kept; arrays, Lists and [Serializable] objects are copied; values of
        /// other reference types (dictionaries, delegates ...) are not serialized by Unity, so the copy keeps its own.
        /// </summary>
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); !IsBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    object v;
                    if (TryCopy(f.GetValue(source), map, out v)) f.SetValue(target, v);
                }
        }

        static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            object done;
            if (map.TryGetValue(value, out done))
            {
                copy = done;
                return true;
            }
            if (value is Object) return true;
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array a = (Array)value, n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[value] = copy = n;
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    n.SetValue(TryCopy(a.GetValue(i), map, out e) ? e : a.GetValue(i), i);
                }
                return true;
            }
            if (IsList(t))
            {
                IList l = (IList)value, n = (IList)Activator.CreateInstance(t);
                map[value] = copy = n;
                foreach (object item in l)
                {
                    object e;
                    n.Add(TryCopy(item, map, out e) ? e : item);
                }
                return true;
            }
            if (IsUserSerializable(t))
            {
                map[value] = copy = New(t);
                CopyFields(value, copy, map);
                return true;
            }
            return false;
        }
    }
}
