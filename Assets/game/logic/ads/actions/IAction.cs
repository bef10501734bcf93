/*
 * A check that takes a caller string, plus two notification hooks.
 */
namespace Assets.game.logic.ads.actions {
	interface IAction {
		bool IsTrue(string caller);
		void OnUse();
		void OnView();
	}
}
