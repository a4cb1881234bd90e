// Stand-in for Unity's UnityEngine.MonoBehaviour: coroutines and the Invoke family. Messages (Awake, Update ...) are found by reflection, so none is declared here.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledSent;
        internal bool started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the routine at once up to its first yield. On an inactive object: logs an error and returns null.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!Engine.IsLive(gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            routines.Add(c);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Starts the IEnumerator method of that name (any access) with the value as its argument.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            if (!Engine.IsLive(gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            MethodInfo m = Messages.Find(GetType(), methodName, true, value == null ? null : value.GetType());
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            catch (System.Exception e)
            {
                Engine.ReportException(e);
                return null;
            }
            return StartCoroutine(routine);
        }

        /// <summary>Stops every coroutine started on this behaviour, the one running now included.</summary>
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines) c.done = true;
            routines.Clear();
        }

        /// <summary>Calls the method after time seconds, then every repeatRate seconds (game time).</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new InvokeEntry(this, methodName, Engine.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            foreach (InvokeEntry e in Engine.invokes)
                if (ReferenceEquals(e.owner, this) && e.method == methodName) e.cancelled = true;
        }

        public bool IsInvoking(string methodName)
        {
            foreach (InvokeEntry e in Engine.invokes)
                if (ReferenceEquals(e.owner, this) && e.method == methodName && !e.cancelled) return true;
            return false;
        }
    }
}
