// Stand-in for Unity's immediate-mode GUI: nothing is drawn; GUI.drawn holds the texts the last frame's OnGUI drew.
using System.Collections.Generic;

namespace UnityEngine {
    public class GUIContent {
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public string text { get; set; } = "";
    }

    public class GUIStyle {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { }
        /// <summary>
        /// Width is 8 per character and height always 20; Unity measures with the style's font and
        /// padding.
        /// </summary>
        public Vector2 CalcSize(GUIContent content) => new Vector2(8f * content.text.Length, 20f);
    }

    public class GUISkin {
        public GUIStyle box { get; } = new GUIStyle();
    }

    public static class GUI {
        public static readonly List<string> drawn = new();
        public static GUISkin skin { get; } = new GUISkin();
        public static Color contentColor { get; set; } = Color.white;
        public static void Box(Rect position, GUIContent content, GUIStyle style) => drawn.Add(content.text);
    }

    public static class GUILayout {
        public static void Space(float pixels) { }
        public static void Label(GUIContent content) => GUI.drawn.Add(content.text);
    }

    public static class Screen {
        public static int width => 750;
        public static int height => 1334;
    }
}
