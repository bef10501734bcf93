/*
 * Shows an alert with an editable text field seeded from input, and hands the edited text to the
 * callback. The field's atom is kept in m_input so the button handlers read its value at click
 * time rather than the initial value.
 */
using System;
using DraneTro.Async;
using Assets.game.views.alertBox;

namespace Assets.game.scenes.alertBox
{
    internal class AlertInputBoxScene : SingleViewScene<AlertInputBoxView, IAlertInputBoxModel>
    {
        private IMutableAtom<string> m_input;

        //--------------------------------------------------------------------------------------------------------------

        public AlertInputBoxScene(string title, string message, string subMessage, string input, string positive = null, string negative = null, Action<string> callback = null)
        {
            m_input = Atom.Value(input);
            var model = new AlertInputBoxModel
            {
                title         = Atom.Value(title),
                message       = Atom.Value(message),
                subMessage    = Atom.Value(subMessage),
                input         = m_input
            };

            // Both buttons pass the current input to the callback, so it gets the same argument
            // whichever one is pressed. A null or empty label omits that button.
            model.positive = string.IsNullOrEmpty(positive) ? null : new AlertBoxButtonModel { text = Atom.Value(positive), onClick = () => { if (callback != null) callback(m_input.value); } };
            model.negative = string.IsNullOrEmpty(negative) ? null : new AlertBoxButtonModel { text = Atom.Value(negative), onClick = () => { if (callback != null) callback(m_input.value); } };

            CreateView(Defines.UI.AlertInputBox, model);
        }

        //--------------------------------------------------------------------------------------------------------------

        protected override void OnBack()
        {
            // no cancellable
        }
    }
}
