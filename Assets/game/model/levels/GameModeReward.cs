/*
 * Per-place race rewards of a mode plus a default reward.
 */
namespace Assets.game.model.levels
{
	[System.Serializable]
	public class GameModeReward
	{
		public PvPReward[] Rewards;
		public PvPReward DefaultReward;
	}
}
