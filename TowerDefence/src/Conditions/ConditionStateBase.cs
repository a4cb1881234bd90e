using System.Collections.Generic;

namespace TowerDefence.Conditions
{
    /// <summary>
    /// Keeps the listeners of a condition and tells them all when the condition may have changed.
    /// </summary>
    public class ConditionStateBase
    {
        private List<IConditionStateListener> listeners = new List<IConditionStateListener>();

        public ConditionStateBase()
        {
        }

        /// <summary>
        /// A listener that is already registered is ignored, so it is never told twice.
        /// </summary>
        public void AddListener(IConditionStateListener listener)
        {
            if (listeners.Contains(listener))
            {
                return;
            }
            listeners.Add(listener);
        }

        protected void dispatchAll()
        {
            foreach (IConditionStateListener listener in listeners)
            {
                listener.OnConditionStateChanged();
            }
        }
    }
}
