/*
 * Counts sessions and play time. The session count and total seconds are kept in storage, while
 * the current session's seconds live only in memory. A one-second periodic timer advances both
 * seconds counters together.
 */
using System;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.stats {
	/// <summary>
	/// Each construction starts a session; play time counts in whole seconds of game time.
	/// </summary>
	public class Stats {
		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		readonly IMutableAtom<int> m_sessions;
		readonly IMutableAtom<int> m_totalSeconds;
		/// <summary>
		/// Not stored, so it starts again at zero with each instance.
		/// </summary>
		int m_sessionSeconds;

		public Stats() {
			m_sessions = AtomStorage.SafeIntValue(m_storage, "stats.sessions");
			m_totalSeconds = AtomStorage.SafeIntValue(m_storage, "stats.seconds");
			m_sessions.value++;
			Timer.RunPeriodic(1f, () => {
				m_sessionSeconds++;
				m_totalSeconds.value++;
			});
		}

		public int sessionsCount => m_sessions.value;
		public TimeSpan totalSessionsTimeSpan => TimeSpan.FromSeconds(m_totalSeconds.value);
		public TimeSpan currentSessionTimeSpan => TimeSpan.FromSeconds(m_sessionSeconds);
	}
}
