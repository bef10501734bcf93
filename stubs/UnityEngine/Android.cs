// Stand-in for Unity's Android bridge: Java objects record the calls made on them; runOnUiThread runs on the next frame.
// An alert dialog built with AlertDialog$Builder and shown stays open until PressDialogButton presses one of its buttons.
using System.Collections.Generic;

namespace UnityEngine {
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaProxy {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    public class AndroidJavaObject {
        readonly List<(string method, object[] args)> m_calls = new();
        AndroidJavaObject m_builder;

        public AndroidJavaObject(string className, params object[] args) { }

        public static AndroidJavaObject openDialog { get; private set; }

        public void Call(string method, params object[] args) {
            m_calls.Add((method, args));
            if (method == "runOnUiThread") Host.Post(() => ((AndroidJavaRunnable)args[0])());
            else if (method == "show") openDialog = this;
        }

        public T Call<T>(string method, params object[] args) {
            m_calls.Add((method, args));
            return (method == "create" ? new AndroidJavaObject("android.app.AlertDialog") { m_builder = this } : this) is T t ? t : default;
        }

        // Stand-in only: "Positive", "Negative" or "Neutral"; calls that button's listener with Android's id for it.
        public static void PressDialogButton(string button) {
            var dialog = openDialog;
            openDialog = null;
            var listener = dialog.m_builder.m_calls.Find(c => c.method == "set" + button + "Button").args[1];
            int which = button == "Positive" ? -1 : button == "Negative" ? -2 : -3;
            listener.GetType().GetMethod("onClick").Invoke(listener, new object[] { dialog, which });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string field) => new AndroidJavaObject(field) is T t ? t : default;
    }
}
