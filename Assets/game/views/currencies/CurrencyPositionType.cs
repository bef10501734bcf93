/*
 * Two position kinds that are passed along with a simulated currency gain.
 */
namespace Assets.game.views.currencies
{
    public enum CurrencyPositionType
    {
        Legacy,
        ScreenPoint
    }
}
