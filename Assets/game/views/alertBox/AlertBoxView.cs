/*
 * Alert popup that copies the current values of the model's title and message atoms into its
 * labels on each render. The button handlers are wired once in Awake, while Render toggles each
 * optional button and sets its label through RenderButton, which the input alert also uses.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine.UI;

namespace Assets.game.views.alertBox
{
    /// <summary>
    /// Alert with a title, a message, a close button and up to two labelled buttons.
    /// </summary>
    public sealed class AlertBoxView : UIAnimatedView<IAlertBoxModel>
    {
        public TextMeshProUGUI m_title;
        public TextMeshProUGUI m_message;
        public Button m_closeButton;
        public Button m_positiveButton;
        public Button m_negativeButton;

        protected override void Awake()
        {
            base.Awake();
            m_closeButton.Click(() => model.onClose);
            m_positiveButton.Click(() => model.positive.onClick);
            m_negativeButton.Click(() => model.negative.onClick);
        }

        protected override void Render()
        {
            base.Render();
            m_title.text = model.title.value;
            m_message.text = model.message.value;
            RenderButton(m_positiveButton, model.positive);
            RenderButton(m_negativeButton, model.negative);
        }

        /// <summary>
        /// Hides the button when its model is null; otherwise it shows the button and writes the
        /// label into the first TMP text found under it.
        /// </summary>
        internal static void RenderButton(Button button, AlertBoxButtonModel model)
        {
            button.gameObject.SetActive(model != null);
            if (model != null)
                button.GetComponentInChildren<TMP_Text>().text = model.text.value;
        }
    }
}
