// Stand-in for Unity's message dispatch: methods found by name on the script's own type chain, any access, most-derived first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool, Type), MethodInfo> cache = new Dictionary<(Type, string, bool, Type), MethodInfo>();

        /// <summary>
        /// Without an argument only a parameterless method fits; with one, a method taking one parameter the
        /// argument can be passed to (null fits any reference type) or a parameterless one.
        /// </summary>
        internal static MethodInfo Find(Type type, string name, bool hasArg, Type argType)
        {
            var key = (type, name, hasArg, argType);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null;
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) { if (none == null) none = m; }
                    else if (hasArg && ps.Length == 1 && (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        found = m;
                        break;
                    }
                }
                if (found == null) found = none;
            }
            cache[key] = found;
            return found;
        }

        /// <summary>Calls the method; an IEnumerator result starts as a coroutine; an exception is logged and recorded.</summary>
        internal static void Call(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
            }
            catch (Exception e)
            {
                Engine.ReportException(e);
            }
        }

        internal static bool Send(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name, false, null);
            if (m == null) return false;
            Call(mb, m, null);
            return true;
        }

        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, true, arg == null ? null : arg.GetType());
            if (m == null) return false;
            Call(mb, m, arg);
            return true;
        }

        /// <summary>To every MonoBehaviour on the object, enabled or not. True when one had the method.</summary>
        internal static bool SendToObject(GameObject go, string name, bool hasArg, object arg)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.destroyed) continue;
                found |= hasArg ? Send(mb, name, arg) : Send(mb, name);
            }
            return found;
        }
    }
}
