using System.Collections.Generic;
using System.Linq;
using Assets.game.logic.account;
using Assets.game.model.shared.mode;
using UnityEngine;

namespace Assets.game.model.levels
{
	/// <summary>
	/// A race to open: the chosen mode, the bots, and the level drawn by probability from the enabled levels open at
	/// the player's count of races started, or from all the enabled levels when none is open.
	/// </summary>
	public class PvpGameBundle
	{
		public ModeDef SelectedMode { get; }
		public BotConfiguration BotConfiguration { get; }
		public PvPLevelDef Level { get; }

		public PvpGameBundle(IAccount account, List<PvPLevelDef> pvp, ModeDef selectedMode, BotConfiguration bots, GameType gameType)
		{
			SelectedMode = selectedMode;
			BotConfiguration = bots;
			int played = account.pvpLevelsStarted.value;
			List<PvPLevelDef> levels = pvp.Where(x => x.Enabled && played >= x.MinPlayedTimes && played < x.MaxPlayerTimes).ToList();
			if (levels.Count == 0) levels = pvp.Where(x => x.Enabled).ToList();
			float roll = Random.value * levels.Sum(x => x.Probability);
			Level = levels.FirstOrDefault(x => (roll -= x.Probability) < 0) ?? levels.Last();
		}
	}
}
