/*
 * Ad-gating action that passes only when the account cannot afford a full spin fee but still holds
 * more than percent of it. percent must be positive. Use and view events change nothing.
 */
using Assets.game.logic.account;
using Assets.game.model.ads;
using DraneTro.Logging;
using DraneTro.Unity;

namespace Assets.game.logic.ads.actions {
	class RouletteGoldFeePercentAction : IAction {
		private static readonly ILog m_log = LogManager.GetLogger("Ads");
		
		public string name => m_def.name;

		readonly IAccount m_account = Locator.Resolve<IAccount>();
		readonly AdsActionDef m_def;

		public RouletteGoldFeePercentAction(AdsActionDef def) {
			m_def = def;
			if(def.percent <= 0f) throw new System.ArgumentOutOfRangeException("percent", $"{def.percent} at {name}");
		}
		
		public bool IsTrue(string caller) {
			var gold = m_account.gold;
			var fee = m_account.spinGoldFee.value;
			// The fee is truncated to int before scaling. Example: fee 100 with percent 0.5 gives
			// 50, so gold strictly between 50 and 100 passes.
			float percentFee = (int) fee * m_def.percent;
			if(gold < fee && gold > percentFee) return true;
			
			m_log.DebugFormat("{0} locked by {1} : {2} < {3}", caller, m_def.name, gold, percentFee);
			return false;
		}

		public void OnUse() {
			
		}

		public void OnView() {
			
		}
	}
}
