// Stand-in for the Unity engine, written to run these scripts without Unity.
// Press (stand-in only) makes a key down during the next frame.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode { Escape = 27 }

    public static class Input {
        static readonly HashSet<KeyCode> s_pressed = new(), s_down = new();

        public static void Press(KeyCode key) { lock (s_pressed) s_pressed.Add(key); }

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);

        internal static void NextFrame() {
            s_down.Clear();
            lock (s_pressed) { s_down.UnionWith(s_pressed); s_pressed.Clear(); }
        }

        internal static void Reset() {
            s_down.Clear();
            lock (s_pressed) s_pressed.Clear();
        }
    }
}
