/*
 * Starter pack store item model: time-left and price text, a visibility flag, and Buy.
 */
namespace Assets.game.views.store.items
{
    public interface IStoreStarterpackModel
    {
        string timeLeft { get; }
        string price { get; }
        bool visible { get; }
        void Buy();
    }
}
