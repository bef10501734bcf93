// Stand-in for Unity's UI package (UnityEngine.UI): components that keep their state; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour {
        public RectTransform rectTransform => (RectTransform)transform;
        public Color color = Color.white;
    }

    public class Image : Graphic {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic {
        public string text { get; set; } = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// Any click fires onClick when the button is interactable and active; Unity's Button also
        /// ignores all but left-button clicks, which this stub's pointer data cannot express.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) {
            if (interactable && isActiveAndEnabled)
                onClick.Invoke();
        }
    }

    public class Slider : Selectable {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0f;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value {
            get => m_value;
            set {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.RoundToInt(value) : value, minValue, maxValue);
                if (v == m_value)
                    return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }

        float m_value;
    }
}
