/*
 * Progress callback; GameScene.LoadLevel passes the async load's progress with null text.
 */
namespace Assets.game.scenes
{
    public delegate void ProgressHandler(float progress, string text);
}
