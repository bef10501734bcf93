/*
 * Store action button model: its StoreActionType and the text-and-callback button it shows.
 */
using Assets.game.model.store;
using DraneTro.Arch.View.Primitives;

namespace Assets.game.views.store.items
{
    public interface IActionButtonModel
    {
        StoreActionType type { get; }
        ITextButton action { get; }
    }
}
