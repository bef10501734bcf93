/*
 * A chapter: its key, audio name and its levels in play order.
 */
using System;

namespace Assets.game.model.levels
{
	[Serializable]
	public class ChapterDef
	{
		public string key;
		public string audio;
		public LevelDef[] levels;
	}
}
