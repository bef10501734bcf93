/*
 * Store action button. A click runs the model's action callback, and each Render copies the
 * action's current text into the label.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine.UI;

namespace Assets.game.views.store.items
{
    public class ActionButtonView : UIView<IActionButtonModel>
    {
        public TMP_Text m_text;
        public Button m_button;

        protected override void Awake()
        {
            base.Awake();
            // The lambda reads model.action.onClick when it runs, not here in Awake.
            m_button.Click(() => model.action.onClick);
        }

        protected override void Render()
        {
            base.Render();
            m_text.text = model.action.text.value;
        }
    }
}
