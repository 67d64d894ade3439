// Stand-in for Unity's UnityEventBase (UnityEngine.Events): the runtime listener list shared by every UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Listeners added from code are not serialized in Unity, so an instantiated copy starts without them.
        [NotCloned]
        private List<Delegate> m_Calls;

        public void RemoveAllListeners()
        {
            if (m_Calls != null)
            {
                m_Calls.Clear();
            }
        }

        internal void AddCall(Delegate call)
        {
            if (call == null)
            {
                return;
            }
            if (m_Calls == null)
            {
                m_Calls = new List<Delegate>();
            }
            m_Calls.Add(call);
        }

        // Each listener of a snapshot (listeners added or removed while invoking take effect on the next Invoke, as
        // in Unity); one that throws is logged and the next runs, as Unity logs a failing click and goes on.
        internal void InvokeCalls(Action<Delegate> invoke)
        {
            foreach (Delegate call in m_Calls == null ? Array.Empty<Delegate>() : m_Calls.ToArray())
            {
                try
                {
                    invoke(call);
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }
    }
}
