/*
 * One alert button: an observable label and the action run when it is clicked.
 */
using System;
using DraneTro.Async;

namespace Assets.game.views.alertBox
{
    public class AlertBoxButtonModel
    {
        public IAtom<string> text { get; set; }
        public Action onClick { get; set; }
    }
}
