/*
 * Every public method ends in Track, which writes the method name and its arguments joined by
 * spaces as one debug line. FirstInteraction is the only one that reads storage: a key per id
 * marks the id as done, so later calls with that id, in any run, log nothing.
 */
using DraneTro.Logging;
using DraneTro.Storage;
using DraneTro.Unity;

namespace Assets.game.logic.analytics {
	/// <summary>
	/// Writes each event to the game's log; a first interaction is written once per id for good.
	/// </summary>
	public class Analytics : IAnalytics {
		/// <summary>
		/// Logger named after this type.
		/// </summary>
		private readonly ILog m_log = LogManager.GetLogger(typeof(Analytics));

		readonly IStorage m_storage = Locator.Resolve<IStorage>();

		public void FirstInteraction(string id) {
			var key = "analytics.first." + id;
			// Only the presence of the key is checked; the stored 1 is never read back.
			if(m_storage.HasKey(key)) return;
			// The key is written before Track runs.
			m_storage.SetInt(key, 1);
			Track(nameof(FirstInteraction), id);
		}

		public void TrackScreenOpen(string screen) => Track(nameof(TrackScreenOpen), screen);
		/// <summary>
		/// Day 3, view 2 logs "TrackAdSkinnerBox 3 2".
		/// </summary>
		public void TrackAdSkinnerBox(int day, int viewNum) => Track(nameof(TrackAdSkinnerBox), day, viewNum);
		public void LevelStart(string levelKey) => Track(nameof(LevelStart), levelKey);
		public void LevelRestart(string levelKey) => Track(nameof(LevelRestart), levelKey);
		public void LevelQuit(string levelKey) => Track(nameof(LevelQuit), levelKey);
		public void LevelFail(string levelKey) => Track(nameof(LevelFail), levelKey);
		public void LevelCompleted(string levelKey) => Track(nameof(LevelCompleted), levelKey);
		public void LevelRecompleted(string levelKey) => Track(nameof(LevelRecompleted), levelKey);
		public void WatchGoldenChestRewardedAd(string levelKey) => Track(nameof(WatchGoldenChestRewardedAd), levelKey);
		public void WatchWoodenChestRewardedAd(string levelKey) => Track(nameof(WatchWoodenChestRewardedAd), levelKey);
		public void WatchGameReliveRewardedAd(string levelKey) => Track(nameof(WatchGameReliveRewardedAd), levelKey);
		public void WatchInterstitialAd(string placement) => Track(nameof(WatchInterstitialAd), placement);
		/// <summary>
		/// The level name and visit count go into the line after the method name.
		/// </summary>
		public void PvpLevelStart(string levelName, int visits) => Track(nameof(PvpLevelStart), levelName, visits);
		public void PvpLevelQuit(string levelName, int visits) => Track(nameof(PvpLevelQuit), levelName, visits);
		public void PvpLevelCompleted(string levelName, int visits) => Track(nameof(PvpLevelCompleted), levelName, visits);
		public void PurchaseTicket(string productKey) => Track(nameof(PurchaseTicket), productKey);

		/// <summary>
		/// LevelStart("l1") writes "LevelStart l1"; a call with no arguments leaves a trailing
		/// space.
		/// </summary>
		void Track(string name, params object[] args) => m_log.Debug(name + " " + string.Join(" ", args));
	}
}
