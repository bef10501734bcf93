// Stand-in for TextMesh Pro: text components that keep their text; nothing is drawn.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro {
    public abstract class TMP_Text : Graphic {
        public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable {
        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text {
            get => m_text;
            set {
                value = value ?? "";
                if (value == m_text)
                    return;
                m_text = value;
                onValueChanged.Invoke(value);
            }
        }

        string m_text = "";
    }
}
