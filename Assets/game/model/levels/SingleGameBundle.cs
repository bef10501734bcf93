/*
 * The level and its shown number passed in to open a single-player game.
 */
namespace Assets.game.model.levels
{
	public class SingleGameBundle
	{
		public LevelDef levelDef { get; private set; }
		public int levelNum { get; private set; }

		public SingleGameBundle(LevelDef levelDef, int levelNum)
		{
			this.levelDef = levelDef;
			this.levelNum = levelNum;
		}
	}
}
