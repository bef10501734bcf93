/*
 * A set: its key, the items to own, and its grab award.
 */
using System;
using Assets.game.model.shared.award;

namespace Assets.game.model.sets
{
	[Serializable]
	public class SetDef
	{
		public string key;
		public AwardDef[] items;
		public AwardDef award;
	}
}
