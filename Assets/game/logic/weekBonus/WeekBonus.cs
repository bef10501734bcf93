using System;
using Assets.game.model.shared.award;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.weekBonus {
	/// <summary>
	/// The daily login award of the week: day 0 means never started; each activated day's award
	/// can be claimed once, and a start on a later calendar day activates the next day, after the
	/// last one the first again.
	/// </summary>
	public class WeekBonus {
		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		readonly AwardDef[] m_days = Locator.Resolve<AppSettings>().weekBonus;
		readonly IMutableAtom<int> m_day;
		readonly IMutableAtom<int> m_ready;
		readonly IMutableAtom<DateTime> m_activated;

		public WeekBonus() {
			m_day = AtomStorage.SafeIntValue(m_storage, "weekbonus.day");
			m_ready = AtomStorage.SafeIntValue(m_storage, "weekbonus.ready");
			m_activated = AtomStorage.DateTimeValue(m_storage, "weekbonus.activated");
			canGetNextBonus = Atom.Func(() => m_ready.value != 0);
			if(m_day.value > 0 && m_ready.value == 0 && m_activated.value.Date < DateTime.Today) ActivateNextBonus();
		}

		public IAtom<int> currentDay => m_day;
		public IAtom<bool> canGetNextBonus { get; }
		public AwardDef award => m_days[m_day.value - 1];

		public void ActivateNextBonus() {
			m_day.value = m_day.value % m_days.Length + 1;
			m_activated.value = DateTime.Now;
			m_ready.value = 1;
		}

		public void Claim() => m_ready.value = 0;
	}
}
