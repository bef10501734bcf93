/*
 * Something with a Drop call, a dropped flag and a dropping event.
 */
using System;

namespace DraneTro.Unity {
    public interface IDroppable {
        bool dropped { get; }

        event Action dropping;

        void Drop();
    }
}
