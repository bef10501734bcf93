/*
 * A game mode: its race type, energy fee and rewards.
 */
using System;
using Assets.game.model.levels;

namespace Assets.game.model.shared.mode
{
	[Serializable]
	public class ModeDef
	{
		public GameType GameType;
		public int EnergyFee;
		public GameModeReward ModeRewards;
	}
}
