// Stand-in for Unity's MonoBehaviour (UnityEngine): the base of scripts, Invoke and coroutines. Not the engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NotCloned] internal bool m_awoken;
        [NotCloned] internal bool m_enabledState;
        [NotCloned] internal bool m_started;
        [NotCloned] internal bool m_inStartPending;
        [NotCloned] internal int[] m_slots;
        [NotCloned] internal ScriptInfo m_info;
        [NotCloned] internal List<InvokeEntry> m_invokes;
        [NotCloned] internal List<Coroutine> m_coroutines;

        internal ScriptInfo Info
        {
            get
            {
                if (m_info == null)
                {
                    m_info = ScriptInfo.Get(GetType());
                }
                return m_info;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time, 0f, false);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scheduler.AddInvoke(this, methodName, time, repeatRate, true);
        }

        /// <summary>
        /// Unity also offers a parameterless CancelInvoke; only this named form exists here.
        /// </summary>
        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Scheduler.IsInvoking(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Scheduler.StartCoroutine(this, methodName);
        }

        /// <summary>
        /// Unity also offers StopCoroutine for an IEnumerator or a Coroutine; only the string form
        /// exists here.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            Scheduler.StopCoroutines(this, methodName);
        }
    }
}
