using DraneTro.Async;

namespace Assets.game.scenes.game
{
	/// <summary>
	/// Completed by GameScene.LoadInternal once the level has loaded, whether or not its GameControl is found.
	/// </summary>
	internal sealed class SceneLoadToken : Completer
	{
	}
}
