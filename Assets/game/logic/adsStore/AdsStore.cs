/*
 * Watch counts live in storage per item key, opened on first use and cached. Left subtracts the
 * count from the required amount and stops at zero.
 */
using System;
using System.Collections.Generic;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.adsStore {
	/// <summary>
	/// Counts the ads watched towards each item bought with ads.
	/// </summary>
	public class AdsStore {
		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		readonly Dictionary<string, IMutableAtom<int>> m_watched = new Dictionary<string, IMutableAtom<int>>();

		/// <summary>
		/// Amount 3 with 5 watched gives 0, not -2.
		/// </summary>
		public int Left(string itemKey, int amount) => Math.Max(0, amount - Watched(itemKey).value);

		public void AddWatched(string itemKey) => Watched(itemKey).value++;

		IMutableAtom<int> Watched(string itemKey) {
			if(!m_watched.TryGetValue(itemKey, out var watched))
				m_watched[itemKey] = watched = AtomStorage.SafeIntValue(m_storage, "adsstore." + itemKey);
			return watched;
		}
	}
}
