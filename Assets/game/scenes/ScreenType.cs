/*
 * Identifies one of the app's five main screens.
 */
namespace Assets.game.scenes
{
    public enum ScreenType
    {
        Store,
        Sets,
        Home,
        Collection,
        Roulette
    }
}
