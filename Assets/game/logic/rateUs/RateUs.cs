/*
 * Counts completed levels in a persisted counter. -1 marks that the player rated and stops
 * counting, while a cancel resets the counter to 0. shouldShowRateUs is always false.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.rateUs {
	class RateUs {
		public bool shouldShowRateUs => false;
		
		IMutableAtom<ObscuredInt> m_counter;

		readonly IStorage m_storage = Locator.Resolve<IStorage>();

		public RateUs() {
			m_counter = AtomStorage.IntValue(m_storage, "ru.cc", 0);
		}

		public void OnNewLevelComplete() {
			if(m_counter.value == -1) return;
			m_counter.value++;
		}

		public void OnRateUs() {
			m_counter.value = -1;
		}

		public void OnRateUsCancel() {
			m_counter.value = 0;
		}
	}
}
