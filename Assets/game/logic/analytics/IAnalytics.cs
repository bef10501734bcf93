/*
 * Declares the analytics events the game reports: first interaction, screen opens, ad views,
 * single-level starts, restarts, quits, fails and completions, race starts, quits and completions,
 * and ticket purchases.
 */
namespace Assets.game.logic.analytics {
	public interface IAnalytics {
		void FirstInteraction(string id);
		void TrackScreenOpen(string screen);
		void TrackAdSkinnerBox(int day, int viewNum);
		void LevelStart(string levelKey);
		void LevelRestart(string levelKey);
		void LevelQuit(string levelKey);
		void LevelFail(string levelKey);
		void LevelCompleted(string levelKey);
		void LevelRecompleted(string levelKey);
		void WatchGoldenChestRewardedAd(string levelKey);
		void WatchWoodenChestRewardedAd(string levelKey);
		void WatchGameReliveRewardedAd(string levelKey);
		void WatchInterstitialAd(string placement);
		/// <summary>
		/// Race events carry the level name and a visit count.
		/// </summary>
		void PvpLevelStart(string levelName, int visits);
		void PvpLevelQuit(string levelName, int visits);
		void PvpLevelCompleted(string levelName, int visits);
		void PurchaseTicket(string productKey);
	}
}
