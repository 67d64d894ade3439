// Stand-in for Unity's UnityEvent<T0> (UnityEngine.Events): AddListener and Invoke with one argument.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeCalls(call => ((UnityAction<T0>)call)(arg0));
        }
    }
}
