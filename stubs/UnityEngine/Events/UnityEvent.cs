// Stand-in for UnityEngine.Events (UnityAction, UnityEventBase, UnityEvent<T>): listeners added from code, called in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<System.Delegate> m_Calls = new List<System.Delegate>();

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
        }
    }

    [System.Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        // listeners added or removed during the call take effect next time
        public void Invoke(T0 arg0)
        {
            foreach (System.Delegate call in m_Calls.ToArray())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
