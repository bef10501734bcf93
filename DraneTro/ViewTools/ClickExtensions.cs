/*
 * Adds click listeners that call handler at each click, not when the listener is added, and invoke
 * the action it returns through TryInvoke.
 */
using System;
using UnityEngine.UI;

namespace DraneTro.ViewTools {
    public static class ClickExtensions {
        public static void Click(this Button button, Func<Action> handler) => button.onClick.AddListener(() => handler().TryInvoke());

        public static void Click(this Button[] buttons, Func<Action> handler) {
            foreach(var button in buttons)
                button.Click(handler);
        }
    }
}
