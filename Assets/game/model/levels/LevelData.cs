/*
 * A saved record for a level: its stars and its seconds.
 */
using System;

namespace Assets.game.model.levels
{
	[Serializable]
	public class LevelData
	{
		public int stars;
		public int seconds;
	}
}
