/*
 * Base for one-shot teardown. Drop runs OnDrop and then the dropping event only on its first call.
 * It then clears the handlers so this object no longer references the subscribers.
 */
using System;

namespace DraneTro.Unity {
    public abstract class DroppableBase : IDroppable {
        public bool dropped {
            get {
                return m_dropped;
            }
        }

        public event Action dropping;

        public void Drop() {
            if(m_dropped)
                return;

            m_dropped = true;

            OnDrop();

            if(dropping != null)
                dropping();

            dropping = null;
        }

        protected virtual void OnDrop() {
        }

        bool m_dropped = false;
    }
}
