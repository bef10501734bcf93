/*
 * A scene that exposes its root view and the name it reports to analytics.
 */
using DraneTro.Arch.View;
using DraneTro.Unity;

namespace Assets.game.scenes
{
    public interface ISceneWithView : IScene
    {
        UIView view { get; }
        string analyticsName { get; }
    }
}
