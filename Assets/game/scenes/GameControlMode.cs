/*
 * Selects how the character is steered; GameScene reads it from PlayerPrefs and falls back to
 * Joystick.
 */
namespace Assets.game.scenes
{
    public enum GameControlMode
    {
        Joystick,
        Finger
    }
}
