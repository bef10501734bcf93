/*
 * Settable alert model: observable title and message, a close action, and positive and negative
 * buttons that the view hides when they are null.
 */
using System;
using DraneTro.Async;

namespace Assets.game.views.alertBox
{
    public class AlertBoxModel : IAlertBoxModel
    {
        public IAtom<string> title { get; set; }
        public IAtom<string> message { get; set; }
        public Action onClose { get; set; }
        public AlertBoxButtonModel positive { get; set; }
        public AlertBoxButtonModel negative { get; set; }
    }
}
