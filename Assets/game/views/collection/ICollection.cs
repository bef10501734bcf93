/*
 * Collection screen model: three item collections and a mutable tab index that the view both reads
 * and writes.
 */
using DraneTro.Arch.View;
using DraneTro.Async;

namespace Assets.game.views.collection
{
    public interface ICollection
    {
        ICollectionViewModel knives { get; }
        ICollectionViewModel characters { get; }
        ICollectionViewModel boxes { get; }
        IMutableAtom<int> tab { get; }
    }
}
