/*
 * TryInvoke runs an Action only when it is not null.
 */
using System;

namespace DraneTro {
    public static class ActionExtensions {
        public static void TryInvoke(this Action action) {
            if(action != null)
                action();
        }
    }
}
