using System.Collections.Generic;

namespace DraneTro.Signals {
    /// <summary>
    /// Calls its handlers in descending priority, those of equal priority in the order they were
    /// connected. Handlers connected during Emit are called from the next Emit; those disconnected
    /// during Emit are skipped in that one already.
    /// </summary>
    public class Signal : ISignal {
        public void Connect(SignalHandler handler, int priority = 0) => Add(handler, priority, false);

        public void ConnectOnce(SignalHandler handler, int priority = 0) => Add(handler, priority, true);

        public void Disconnect(SignalHandler handler) {
            int index = m_slots.FindIndex(o => o.handler == handler);
            if(index < 0)
                return;
            m_slots[index].removed = true;
            m_slots.RemoveAt(index);
        }

        public void Emit(params object[] args) {
            foreach(var slot in m_slots.ToArray()) {
                if(slot.removed)
                    continue;
                if(slot.once)
                    Disconnect(slot.handler);
                slot.handler(args);
            }
        }

        void Add(SignalHandler handler, int priority, bool once) {
            int index = m_slots.FindLastIndex(o => o.priority >= priority);
            m_slots.Insert(index + 1, new Slot { handler = handler, priority = priority, once = once });
        }

        class Slot {
            public SignalHandler handler;
            public int priority;
            public bool once;
            public bool removed;
        }

        readonly List<Slot> m_slots = new List<Slot>();
    }
}
