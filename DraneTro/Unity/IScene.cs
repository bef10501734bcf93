/*
 * Receives SceneEvent values to apply to a scene.
 */
namespace DraneTro.Unity {
    public interface IScene {
        void ApplySceneEvent(SceneEvent e);
    }
}
