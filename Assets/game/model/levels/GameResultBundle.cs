using Assets.game.model.shared.award;

namespace Assets.game.model.levels
{
	/// <summary>
	/// Data for a finished level's result popup: stars before and after, the awards, and whether
	/// the double offer is barred.
	/// </summary>
	public class GameResultBundle
	{
		public int        levelNum;
		public LevelDef   levelDef;
		public int        oldStars;
		public int        newStars;
		public AwardDef[] awards;
		public bool       forceNoGameDoubleAd;
	}
}
