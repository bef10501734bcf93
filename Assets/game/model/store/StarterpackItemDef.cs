/*
 * A starter pack: its product key and the awards it grants.
 */
using System;
using Assets.game.model.shared.award;

namespace Assets.game.model.store
{
	[Serializable]
	public class StarterpackItemDef
	{
		public string key;
		public AwardDef[] awards;
	}
}
