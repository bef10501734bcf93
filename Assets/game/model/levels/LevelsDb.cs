/*
 * Asset with the game modes, race levels and bot configuration, loaded from Resources at data/pvp.
 */
using System.Collections.Generic;
using Assets.game.model.shared.mode;
using UnityEngine;

namespace Assets.game.model.levels
{
	public class LevelsDb : ScriptableObject
	{
		public ModeDef[] GameModes;
		public List<PvPLevelDef> Pvp;
		public BotConfiguration BotConfiguration;

		public static LevelsDb Load() => Resources.Load<LevelsDb>("data/pvp");
	}
}
