// Stand-in for Unity's UnityEvent (UnityEngine.Events): AddListener and Invoke without an argument.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            InvokeCalls(call => ((UnityAction)call)());
        }
    }
}
