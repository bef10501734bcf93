/*
 * Spends energy only when the account's balance covers the whole fee, else leaves it untouched.
 */
using Assets.game.logic.account;
using DraneTro.Unity;

namespace Assets.game.logic.energy {
	public class EnergyLogic {
		readonly IAccount m_account = Locator.Resolve<IAccount>();

		public bool TryUseEnergy(int fee) {
			if(m_account.energy < fee) return false;
			m_account.AddEnergy(-fee);
			return true;
		}
	}
}
