/*
 * Shows a one- or two-button alert and reports the pressed button through an optional callback.
 * Every button and close handler in the model goes through one wrapper, and that wrapper sets
 * m_cancellable to true. So once any button has fired, closing and the back key work even for an
 * alert created as non-cancellable.
 */
using System;
using DraneTro.Async;
using Assets.game.views.alertBox;

namespace Assets.game.scenes.alertBox
{
    internal class AlertBoxScene : SingleViewScene<AlertBoxView, IAlertBoxModel>
    {
        /// <summary>
        /// Gates both the model's onClose and OnBack. It starts from the constructor argument and
        /// only ever changes to true.
        /// </summary>
        private bool m_cancellable;

        //--------------------------------------------------------------------------------------------------------------

        public AlertBoxScene(string title, string message, bool cancellable, string positive = null, string negative = null, AlertMode alertMode = AlertMode.Default, Action<AlertBoxButton> callback = null)
        {
            m_cancellable = cancellable;

            var viewToCreate = alertMode == AlertMode.Default ? Defines.UI.AlertBox : Defines.UI.AlertBoxAds;

            var callbackHandler = new Action<AlertBoxButton>((button) =>
            {
                this.m_cancellable = true;
                if (callback != null)
                    callback(button);
            });

            var model = new AlertBoxModel
            {
                title   = Atom.Value(title),
                message = Atom.Value(message),
                onClose = () => { if (m_cancellable) callbackHandler(AlertBoxButton.Close); }
            };

            // A null or empty label leaves the button model null, so the view gets no such button.
            model.positive = string.IsNullOrEmpty(positive) ? null : new AlertBoxButtonModel { text = Atom.Value(positive), onClick = () => callbackHandler(AlertBoxButton.Positive) };
            model.negative = string.IsNullOrEmpty(negative) ? null : new AlertBoxButtonModel { text = Atom.Value(negative), onClick = () => callbackHandler(AlertBoxButton.Negative) };

            CreateView(viewToCreate, model);
        }

        //--------------------------------------------------------------------------------------------------------------

        protected override void OnBack()
        {
            if (m_cancellable)
                base.OnBack();
        }
    }
}
