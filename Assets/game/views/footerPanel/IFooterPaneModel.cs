/*
 * Footer model: observable badge texts for sets and spins, a new-bonus flag, and one click handler
 * per navigation button.
 */
using DraneTro.Async;

namespace Assets.game.views.footerPanel
{
    public interface IFooterPaneModel
    {
        IAtom<string> newSets { get; }
        IAtom<string> canSpin { get; }
        IAtom<bool> newBonus { get; }
        void OnRouletteClick();
        void OnCollectionClick();
        void OnShopClick();
        void OnSetsClick();
        void OnPlayClick();
    }
}
