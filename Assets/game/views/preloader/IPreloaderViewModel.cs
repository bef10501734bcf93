/*
 * Preloader model that exposes loading progress as an observable integer.
 */
using DraneTro.Async;

namespace Assets.game.views.preloader
{
    public interface IPreloaderViewModel
    {
        IAtom<int> progress { get; }
    }
}
