using System;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.adsTimeBonus {
	/// <summary>
	/// A bonus for a rewarded ad that, once taken, comes back after the settings' wait; timeLeft
	/// ticks every second and the end time is kept in storage, so the wait goes on between runs.
	/// </summary>
	public class AdsTimeBonus {
		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		readonly AppSettings m_settings = Locator.Resolve<AppSettings>();
		readonly IMutableAtom<DateTime> m_end;
		readonly IMutableAtom<TimeSpan> m_timeLeft = Atom.Value(TimeSpan.Zero);

		public AdsTimeBonus() {
			m_end = AtomStorage.DateTimeValue(m_storage, "adstimebonus.end");
			hasBonus = Atom.Func(() => m_timeLeft.value <= TimeSpan.Zero);
			Tick();
			Timer.RunPeriodic(1f, Tick);
		}

		public IAtom<TimeSpan> timeLeft => m_timeLeft;
		public IAtom<bool> hasBonus { get; }

		public void Restart() {
			m_end.value = DateTime.Now.AddMinutes(m_settings.adsTimeBonusMinutes);
			Tick();
		}

		public void SkipTimer() {
			m_end.value = DateTime.Now;
			Tick();
		}

		void Tick() {
			var left = m_end.value - DateTime.Now;
			m_timeLeft.value = left > TimeSpan.Zero ? TimeSpan.FromSeconds(Math.Ceiling(left.TotalSeconds)) : TimeSpan.Zero;
		}
	}
}
