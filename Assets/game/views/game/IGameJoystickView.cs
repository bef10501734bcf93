/*
 * Lets callers show or hide the on-screen joystick.
 */
namespace Assets.game.views.game
{
    public interface IGameJoystickView
    {
        void SetVisible(bool visible);
    }
}
