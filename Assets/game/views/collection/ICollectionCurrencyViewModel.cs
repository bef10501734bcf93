/*
 * Currency model exposing an amount that is already formatted as text for display.
 */
namespace Assets.game.views.collection
{
    public interface ICollectionCurrencyViewModel
    {
        string amount { get; }
    }
}
