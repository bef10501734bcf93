/*
 * The race kinds a game mode can be set to.
 */
namespace Assets.game.model.levels
{
	public enum GameType
	{
		Race,
		DeadRace
	}
}
