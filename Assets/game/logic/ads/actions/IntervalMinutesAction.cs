/*
 * Rate limit that passes once the oldest of the last countPerInterval use times is at least value
 * minutes old. This allows up to countPerInterval uses within any value-minute span. Times are
 * loaded from storage and saved back under serializeAs when that key is set. Without stored data
 * the list starts as one DateTime.MinValue, so the first check passes.
 */
using System;
using Assets.game.logic.account;
using Assets.game.model.ads;
using DraneTro.Logging;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.ads.actions {
	class IntervalMinutesAction : IAction {
		private static readonly ILog m_log = LogManager.GetLogger("Ads");

		public string name => m_def.name;
		
		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		readonly AdsActionDef m_def;

		DateTime[] m_times;

		public IntervalMinutesAction(AdsActionDef def) {
			m_def = def;
			if(m_def.serializeAs != null && m_storage.HasKey(m_def.serializeAs)) m_times = AtomStorage.ParseDateTimeArray(m_storage.GetString(m_def.serializeAs, "")); else m_times = new[] {DateTime.MinValue};
			if(def.value < 0) throw new ArgumentOutOfRangeException($"{nameof(def.value)}", $"{def.value} at {name}");
		}

		public bool IsTrue(string caller) {
			// An empty time list yields MinValue here, which also passes.
			var totalMinutes = (DateTime.Now - GetMinDefeatAdsWatchTime()).TotalMinutes;
			if(totalMinutes >= m_def.value) return true;
			
			m_log.DebugFormat("{0} locked by {1}: {2} < {3}", caller, m_def.name, Math.Round(totalMinutes, 2), m_def.value);
			return false;
		}

		public void OnUse() {
			SetDefeatAdsLastWatchTime(DateTime.Now);
		}

		public void OnView() {
			
		}

		DateTime GetMinDefeatAdsWatchTime() {
			var index = GetMinDateIndex(m_times);
			return index == -1 ? DateTime.MinValue : m_times[index];
		}

		void SetDefeatAdsLastWatchTime(DateTime dt) {
			// Resizing pads with default DateTime, which equals MinValue, so new slots count as
			// the oldest and fill first; shrinking drops trailing entries. Example: count 3, value
			// 60, uses at 10:00, 10:20 and 10:40. The next check passes at 11:00, and that use
			// replaces the 10:00 entry.
			Array.Resize(ref m_times, m_def.countPerInterval);
			var index = GetMinDateIndex(m_times);
			m_times[index] = dt;
			
			if(m_def.serializeAs != null) {
				m_log.DebugFormat("Save {0} as {1}", m_def.name, m_def.serializeAs);
				m_storage.SetString(m_def.serializeAs, AtomStorage.Stringify(m_times));
			}
		}

		static int GetMinDateIndex(DateTime[] arr) {
			var minIndex = -1;
			for(int i = 0; i < arr.Length; i++) {
				// The strict comparison keeps the first of several equal minimums.
				if(minIndex == -1 || arr[i] < arr[minIndex]) minIndex = i;
			}
			return minIndex;
		}
	}
}
