using System;
using System.Linq;
using Assets.game.logic.storeRepo;
using Assets.game.model.store;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.starterpack {
	/// <summary>
	/// A timed offer of the store's first pack: it starts on the first run and lasts the settings'
	/// hours; the time left ticks every second and the end time is kept in storage.
	/// </summary>
	public class Starterpack {
		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		readonly AppSettings m_settings = Locator.Resolve<AppSettings>();
		readonly StarterpackItemDef[] m_items = Locator.Resolve<StoreRepo>().starterpacks;
		readonly IMutableAtom<DateTime> m_end;
		readonly IMutableAtom<TimeSpan> m_timeLeft = Atom.Value(TimeSpan.Zero);

		public Starterpack() {
			m_end = AtomStorage.DateTimeValue(m_storage, "starterpack.end");
			if(m_end.value == default(DateTime)) Renew(); else Tick();
			Timer.RunPeriodic(1f, Tick);
		}

		public bool isCurrentActive => m_timeLeft.value > TimeSpan.Zero;
		public TimeSpan currentActiveTimeLeft => m_timeLeft.value;
		public StarterpackItemDef currentItem => m_items[0];

		public StarterpackItemDef GetItem(string key) => m_items.FirstOrDefault(o => o.key == key);

		public void Hide() {
			m_end.value = DateTime.Now;
			Tick();
		}

		public void Renew() {
			m_end.value = DateTime.Now.AddHours(m_settings.starterpackHours);
			Tick();
		}

		void Tick() {
			var left = m_end.value - DateTime.Now;
			m_timeLeft.value = left > TimeSpan.Zero ? TimeSpan.FromSeconds(Math.Ceiling(left.TotalSeconds)) : TimeSpan.Zero;
		}
	}
}
