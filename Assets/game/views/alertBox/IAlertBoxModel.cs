using System;
using DraneTro.Async;

namespace Assets.game.views.alertBox
{
    /// <summary>
    /// A null button is not shown.
    /// </summary>
    public interface IAlertBoxModel
    {
        IAtom<string> title { get; }
        IAtom<string> message { get; }
        Action onClose { get; }
        AlertBoxButtonModel positive { get; }
        AlertBoxButtonModel negative { get; }
    }
}
