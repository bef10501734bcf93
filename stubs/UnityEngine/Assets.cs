// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.Text;

namespace UnityEngine {
    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }
    }

    public class TextAsset : Object {
        readonly string m_text;
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) : this(text, Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(string text, byte[] bytes) { m_text = text; m_bytes = bytes; }
        public string text => m_text;
        public byte[] bytes => m_bytes;
        public override string ToString() => m_text;
    }

    public class Sprite : Object { }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() : this(1, 1) { }
    }
}
