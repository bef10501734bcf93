/*
 * Settable input-alert model: observable title, message and sub-message, a writable input atom
 * that the view updates on each edit, and two optional buttons.
 */
using DraneTro.Async;

namespace Assets.game.views.alertBox
{
    public class AlertInputBoxModel : IAlertInputBoxModel
    {
        public IAtom<string> title { get; set; }
        public IAtom<string> message { get; set; }
        public IAtom<string> subMessage { get; set; }
        public IMutableAtom<string> input { get; set; }
        public AlertBoxButtonModel positive { get; set; }
        public AlertBoxButtonModel negative { get; set; }
    }
}
