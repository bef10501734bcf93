/*
 * No-ads store item model. visible decides whether its view stays active.
 */
namespace Assets.game.views.store.items
{
    public interface IStoreNoAdsModel
    {
        bool visible { get; }
    }
}
