/*
 * Picks one award from the drop table named by the string.
 */
using Assets.game.model.shared.award;

namespace Assets.game.logic.dropSystem {
	public interface IAwardBuilder {
		AwardDef BuildAward(string dropName);
	}
}
