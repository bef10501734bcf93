/*
 * Alert popup with a text field. Edits flow from the field into the model's input atom, and Render
 * pushes the title, message, sub-message, input and buttons back into the widgets. Button
 * visibility and labels go through the alert box's shared RenderButton, so a null button model
 * hides that button.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine.UI;

namespace Assets.game.views.alertBox
{
    /// <summary>
    /// Alert with a text field; every edit is written to the model's input, and the field shows
    /// what the input then holds.
    /// </summary>
    public sealed class AlertInputBoxView : UIAnimatedView<IAlertInputBoxModel>
    {
        public TextMeshProUGUI m_title;
        public TextMeshProUGUI m_message;
        public TextMeshProUGUI m_subMessage;
        public TMP_InputField m_input;
        public Button m_positiveButton;
        public Button m_negativeButton;

        protected override void Awake()
        {
            base.Awake();
            // Each edit writes the full field text into the input atom, not just the changed
            // characters.
            m_input.onValueChanged.AddListener(text => model.input.value = text);
            m_positiveButton.Click(() => model.positive.onClick);
            m_negativeButton.Click(() => model.negative.onClick);
        }

        protected override void Render()
        {
            base.Render();
            m_title.text = model.title.value;
            m_message.text = model.message.value;
            m_subMessage.text = model.subMessage.value;
            // Copies the input atom back into the field, so after each render the field matches
            // the atom's current value.
            m_input.text = model.input.value;
            AlertBoxView.RenderButton(m_positiveButton, model.positive);
            AlertBoxView.RenderButton(m_negativeButton, model.negative);
        }
    }
}
