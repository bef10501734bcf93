/*
 * A named drop table; AwardBuilder picks among its awards by name.
 */
using System;
using Assets.game.model.shared.award;

namespace Assets.game.logic.dropSystem {
	[Serializable]
	public class DropDef {
		public string name;
		public AwardDef[] awards;
	}
}
