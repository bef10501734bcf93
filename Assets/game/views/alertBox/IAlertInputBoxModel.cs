using DraneTro.Async;

namespace Assets.game.views.alertBox
{
    /// <summary>
    /// The view writes the typed text to input. A null button is not shown.
    /// </summary>
    public interface IAlertInputBoxModel
    {
        IAtom<string> title { get; }
        IAtom<string> message { get; }
        IAtom<string> subMessage { get; }
        IMutableAtom<string> input { get; }
        AlertBoxButtonModel positive { get; }
        AlertBoxButtonModel negative { get; }
    }
}
