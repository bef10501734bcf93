/*
 * Lets callers show or hide the in-game chest without knowing its concrete view.
 */
namespace Assets.game.views.game
{
    public interface IGameChestView
    {
        void Show();
        void Hide();
    }
}
