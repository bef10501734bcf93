using Assets.game.logic.account;
using DraneTro.Unity;

namespace Assets.game.logic.energy {
	public class EnergyLogic {
		readonly IAccount m_account = Locator.Resolve<IAccount>();

		/// <summary>
		/// Spends fee when the account has that much energy; otherwise spends nothing.
		/// </summary>
		public bool TryUseEnergy(int fee) {
			if(m_account.energy < fee) return false;
			m_account.AddEnergy(-fee);
			return true;
		}
	}
}
