/*
 * Whether a scene is active; Running has the same value as Active.
 */
namespace Assets.game.scenes
{
    public enum SceneState
    {
        Inactive,
        Active,
        Running = Active
    }
}
