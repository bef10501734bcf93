// Stand-in for the Unity engine, written to run these scripts without Unity.
using System.Collections.Generic;

namespace UnityEngine.Events {
    public class UnityEvent {
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);
        public void RemoveAllListeners() => m_calls.Clear();

        public void Invoke() {
            foreach (var call in m_calls.ToArray())
                call();
        }

        /// <summary>
        /// Holds only listeners added in code; Unity also invokes persistent listeners set up in
        /// the inspector.
        /// </summary>
        readonly List<UnityAction> m_calls = new List<UnityAction>();
    }

    public class UnityEvent<T0> {
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_calls.Remove(call);
        public void RemoveAllListeners() => m_calls.Clear();

        public void Invoke(T0 arg0) {
            foreach (var call in m_calls.ToArray())
                call(arg0);
        }

        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
    }
}
