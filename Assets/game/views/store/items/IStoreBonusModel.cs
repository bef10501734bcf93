/*
 * Store bonus item model: the remaining-time text, a readiness flag, and Open.
 */
namespace Assets.game.views.store.items
{
    public interface IStoreBonusModel
    {
        string time { get; }
        bool isReady { get; }
        void Open();
    }
}
