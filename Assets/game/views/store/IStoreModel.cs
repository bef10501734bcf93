/*
 * Store screen model. grid builds the store's contents into a container Transform.
 */
using DraneTro.Arch.View;

namespace Assets.game.views.store
{
    public interface IStoreModel
    {
        ICollectionViewModel grid { get; }
    }
}
