/*
 * A level: its key, scene, and the times tied to two and three stars.
 */
using System;

namespace Assets.game.model.levels
{
	[Serializable]
	public class LevelDef
	{
		public string key;
		public string scene;
		public float timeForTwoStars;
		public float timeForThreeStars;
	}
}
