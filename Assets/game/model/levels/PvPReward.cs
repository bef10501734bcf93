/*
 * A race reward: the rating and gold tied to a place.
 */
namespace Assets.game.model.levels
{
	[System.Serializable]
	public class PvPReward
	{
		public int Place;
		public int Rating;
		public int Gold;
	}
}
