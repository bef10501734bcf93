using DraneTro.Async;

namespace Assets.game.scenes.game
{
	/// <summary>
	/// Completed by GameScene.LoadInternal once the level's GameControl is found.
	/// </summary>
	internal sealed class SceneLoadToken : Completer
	{
	}
}
