/*
 * Purchasable store item model: an integer type, amount and price text, and Buy.
 */
namespace Assets.game.views.store.items
{
    public interface IStorePurchaseModel
    {
        int type { get; }
        string amount { get; }
        string price { get; }
        void Buy();
    }
}
