/*
 * Ads shows ads for the game's placements and keeps an AdsEngine that holds the rules for each
 * placement. The constructor gives the engine rule lists from AdsDef under string keys, and
 * variable getters that read stats, account and store. Each rewarded Show method starts a display
 * through Advertisement and chains a handler that logs and calls UseActions on the engine with
 * that placement's key, so the engine's counters change only after the ad's future continues. The
 * interstitial goes through ASDK instead, and the readiness properties and the banner state come
 * from the ASDK ad-free flag.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DraneTro.Advertisements;
using DraneTro.Async;
using DraneTro.Logging;
using DraneTro.Purchasing;
using DraneTro.Unity;
using Assets.game.logic.account;
using Assets.game.logic.analytics;
using Assets.game.logic.stats;
using Assets.game.logic.tutorialChapter;
using Assets.game.logic.ads;
using Assets.game.model.ads;
using UE;

namespace Assets.game.logic.ads {
	public class Ads {
		/// <summary>
		/// A single static logger serves every Ads instance.
		/// </summary>
		private static readonly ILog m_log = LogManager.GetLogger(typeof(Ads));
		
		/// <summary>
		/// Readiness depends only on the ad-free flag; placement and action are not consulted.
		/// </summary>
		private bool IsRewardedReady(string placement, string action) => !ASDK.instance.check_isNoAd();
		private bool IsInterstitialReady(string placement, string action) => !ASDK.instance.check_isNoAd();
		
		/// <summary>
		/// Since the arguments are ignored, all seven readiness properties return the same value at
		/// any moment, including the interstitial one.
		/// </summary>
		public bool IsGameDoubleRewardedReady => IsRewardedReady(Defines.AdPlacement.GameDouble, "game_rewarded");
		public bool IsGameReliveRewardedReady => IsRewardedReady(Defines.AdPlacement.GameRelive, "game_relive_rewarded");
		public bool IsRouletteRewardedReady => IsRewardedReady(Defines.AdPlacement.Roulette, "roulette_rewarded");
		public bool IsCollectionRewardedReady => IsRewardedReady(Defines.AdPlacement.Collection, "collection_rewarded");
		public bool IsAdsTimeBonusRewardedReady => IsRewardedReady(Defines.AdPlacement.DailyBonus, "dailybonus_rewarded");
		public bool IsChestRewardedReady => IsRewardedReady(Defines.AdPlacement.Roulette, "game_rewarded");
		public bool IsGameInterstialReady => IsInterstitialReady(Defines.AdPlacement.Interstitial, "game_interstitial");

		public bool isBannerVisible {
			get {
				var test = false;

				// With test false, visibility depends only on the ad-free flag and the engine's
				// "banner" rules are skipped.
				if (test)
                {
					// This inner check needs ads not disabled on the account and the tutorial
					// chapter completed before the engine's banner rules are asked at all.
					if (test && !m_account.adsDisabled.value && m_tutorialChapterLogic.isCompleted) return m_engine.CheckActions("banner");
					return false;
				}
				else
                {
					
					return !ASDK.instance.check_isNoAd(); 
				}

			}
		}

		/// <summary>
		/// Field initializers run before the constructor body, so these services are already
		/// resolved when the constructor's lambdas capture them.
		/// </summary>
		readonly IAccount m_account = Locator.Resolve<IAccount>();
		readonly IStore m_store = Locator.Resolve<IStore>();
		readonly Stats m_stats = Locator.Resolve<Stats>();
		readonly TutorialChapterLogic m_tutorialChapterLogic = Locator.Resolve<TutorialChapterLogic>();
		/// <summary>
		/// The engine belongs to this instance and holds both the registered variables and the
		/// per-key action lists that UseActions and CheckActions work on.
		/// </summary>
		readonly AdsEngine m_engine = new AdsEngine();

		public Ads(AdsDef def) {
			// Each getter runs whenever a compare rule checks it, so values are always current.
			m_engine.RegisterVariable("sessions_count", () => m_stats.sessionsCount);
			// The cast truncates toward zero: a total of 90.9 minutes is seen by rules as 90.
			m_engine.RegisterVariable("sessions_length_minutes", () => (int) m_stats.totalSessionsTimeSpan.TotalMinutes);
			// The current session is likewise cut to whole seconds, so 59.7 seconds reads as 59.
			m_engine.RegisterVariable("current_session_seconds", () => (int) m_stats.currentSessionTimeSpan.TotalSeconds);
			m_engine.RegisterVariable("roulette_gold_fee", () => m_account.spinGoldFee.value);
			m_engine.RegisterVariable("bought_items", () => m_store.purchasesCount);

			// Every key used by CheckActions or UseActions must be registered here, or those calls
			// throw.
			m_engine.RegisterActions("game_rewarded", def.gameRewarded);
			m_engine.RegisterActions("game_relive_rewarded", def.gameReliveRewarded);
			m_engine.RegisterActions("roulette_rewarded", def.rouletteRewarded);
			m_engine.RegisterActions("game_interstitial", def.gameInterstitial);
			m_engine.RegisterActions("banner", def.banner);
			m_engine.RegisterActions("collection_rewarded", def.collectionRewarded);
			m_engine.RegisterActions("dailybonus_rewarded", def.dailybonusRewarded);
			
		}

		/// <summary>
		/// This only ever hides; showing the banner is left to CheckBanner.
		/// </summary>
		public void TryHideBanner() {
			if(!isBannerVisible) {
				Advertisement.HideBanner();
			}
		}
		
		public void CheckBanner() {
			if(isBannerVisible) {
				// If the banner placement is not ready, nothing is shown and nothing is retried; a
				// later CheckBanner call is what tries again.
				if(Advertisement.IsBannerReady(Defines.AdPlacement.Banner)) Advertisement.ShowBanner(Defines.AdPlacement.Banner);
			} else {
				Advertisement.HideBanner();
			}
		}

		public Future ShowGameInterstitial() {
			// The ASDK call is chained onto an already-made future, so it runs once that future
			// continues; no engine action is recorded on this path.
			return Future.Value().Then(() => ASDK.instance.showInsert("insert"));
		}
		
		public Future ShowCollectionRewarded() {
			
			var test = true;
			// Since test is true, only the first branch runs; the engine's actions are used after
			// the ad future completes.
			if (test) return Advertisement.ShowAd(Defines.AdPlacement.Collection).Then(OnShowCollectionRewardedFinished);
			else if (test) return Advertisement.ShowRewarded(Defines.AdPlacement.Collection).Then(() => ASDK.instance.showRewardVideo("ShowCollectionRewarded", OnAdComplated));
			else return Future.Value().Then(() => ASDK.instance.showRewardVideo("ShowCollectionRewarded", OnShowCollectionRewarded));
		}

		public Future ShowAdsTimeBonusRewarded() {
			var test = true;
			// The daily bonus ad uses the DailyBonus placement and records its use under the
			// "dailybonus_rewarded" key after ShowAd's future completes.
			if (test) return Advertisement.ShowAd(Defines.AdPlacement.DailyBonus).Then(OnShowAdsTimeBonusRewardedFinished);
			else if (test) return Advertisement.ShowRewarded(Defines.AdPlacement.DailyBonus).Then(() => ASDK.instance.showRewardVideo("ShowDailyBonusRewarded", OnAdComplatedDailyBonus));
			else return Future.Value().Then(() => ASDK.instance.showRewardVideo("ShowDailyBonusRewarded", OnShowDailyBonusRewarded));
		}

		public Future ShowChestRewarded() {
			var test = true;
			// The display uses the Chest placement, while the follow-up handler records the use
			// under the "game_rewarded" key.
			if (test) return Advertisement.ShowAd(Defines.AdPlacement.Chest).Then(OnShowChestRewardedFinished);
			else if (test) return Advertisement.ShowRewarded(Defines.AdPlacement.Chest).Then(()=> ASDK.instance.showRewardVideo("ShowChestRewarded", OnAdComplatedChest));
			else return Future.Value().Then(() => ASDK.instance.showRewardVideo("ShowChestRewarded", OnShowChestRewarded));
		}
		
		public Future ShowGameDoubleRewarded() {
			// With ads disabled, returns at once with no reward actions recorded.
			if (ASDK.instance.check_isNoAd()) return Future.Value();
			
			var test = true;
			// After the GameDouble placement finishes, the handler records a "game_rewarded" use,
			// the same key the chest handler draws on.
			if (test) return Advertisement.ShowAd(Defines.AdPlacement.GameDouble).Then(OnShowGameRewardedFinished);
			else if (test) return Advertisement.ShowRewarded(Defines.AdPlacement.GameDouble).Then(() => ASDK.instance.showRewardVideo("ShowGameRewarded", OnAdComplatedGame));
			else return Future.Value().Then(() => ASDK.instance.showRewardVideo("ShowGameRewarded", OnShowGameRewarded));
		}

		public Future ShowGameReliveRewarded() {
			var test = true;
			// Relive uses its own key, so its limits are counted apart from the double reward.
			if (test) return Advertisement.ShowAd(Defines.AdPlacement.GameRelive).Then(OnShowGameReliveRewardedFinished);
			else if (test) return Advertisement.ShowRewarded(Defines.AdPlacement.GameRelive).Then(() => ASDK.instance.showRewardVideo("ShowGameReliveRewarded", OnAdComplatedGameRelive));
			else return Future.Value().Then(() => ASDK.instance.showRewardVideo("ShowGameReliveRewarded", OnShowGameReliveRewarded));
		}

		/// <summary>
		/// Other rewarded entry points have no ad-free check of their own.
		/// </summary>
		public Future ShowRouletteRewarded() {
			var test = true;
			// The roulette handler records a "roulette_rewarded" use once the Roulette placement's
			// future completes.
			if (test) return Advertisement.ShowAd(Defines.AdPlacement.Roulette).Then(OnShowRouletteRewardedFinished);
			else if (test) return Advertisement.ShowRewarded(Defines.AdPlacement.Roulette).Then(() => ASDK.instance.showRewardVideo("ShowRouletteRewarded", OnAdComplatedRoulette));
			else return Future.Value().Then(() => ASDK.instance.showRewardVideo("ShowRouletteRewarded", OnShowRouletteRewarded));
		}

		/// <summary>
		/// Each parameterless handler fits Then on a future with no result; it logs a fixed label
		/// and then records one use under its engine key, which must have been registered in the
		/// constructor.
		/// </summary>
		void OnShowGameInterstitialAdFinished() {
			m_log.Debug("ShowGameInterstitialAd");
			m_engine.UseActions("game_interstitial");
		}

		void OnShowCollectionRewardedFinished() {
			m_log.Debug("ShowCollectionRewarded");
			m_engine.UseActions("collection_rewarded");
		}

		void OnShowAdsTimeBonusRewardedFinished() {
			m_log.Debug("ShowDailyBonusRewarded");
			m_engine.UseActions("dailybonus_rewarded");
		}

		/// <summary>
		/// The chest shares the "game_rewarded" rules with the double reward, so both draw from the
		/// same limits.
		/// </summary>
		void OnShowChestRewardedFinished() {
			m_log.Debug("ShowChestRewarded");
			m_engine.UseActions("game_rewarded");
		}

		void OnShowGameRewardedFinished() {
			m_log.Debug("ShowGameRewarded");
			m_engine.UseActions("game_rewarded");
		}

		void OnShowGameReliveRewardedFinished() {
			m_log.Debug("ShowGameReliveRewarded");
			m_engine.UseActions("game_relive_rewarded");
		}

		void OnShowRouletteRewardedFinished() {
			m_log.Debug("ShowRouletteRewarded");
			m_engine.UseActions("roulette_rewarded");
		}

		/// <summary>
		/// Only the exact result "success" counts as a completed view.
		/// </summary>
		void OnAdComplatedDailyBonus(string result) { if ("success".Equals(result)) m_engine.UseActions("dailybonus_rewarded"); }
		/// <summary>
		/// These string handlers count a use only when the callback reports success; any other
		/// result, including null, records nothing, since "success".Equals(null) is false.
		/// </summary>
		void OnAdComplatedChest(string result) { if ("success".Equals(result)) m_engine.UseActions("game_rewarded"); }
		void OnAdComplated(string result) { if ("success".Equals(result)) m_engine.UseActions("collection_rewarded"); }
		void OnAdComplatedGame(string result) { if ("success".Equals(result)) m_engine.UseActions("game_rewarded"); }
		void OnAdComplatedGameRelive(string result) { if ("success".Equals(result)) m_engine.UseActions("game_relive_rewarded"); }
		void OnAdComplatedRoulette(string result) { if ("success".Equals(result)) m_engine.UseActions("roulette_rewarded"); }

		/// <summary>
		/// The comparison is ordinal and case-sensitive, so "Success" or "success " would not count
		/// as a completed view.
		/// </summary>
		void OnShowDailyBonusRewarded(string result) { if ("success".Equals(result)) m_engine.UseActions("dailybonus_rewarded"); }
		void OnShowChestRewarded(string result) { if ("success".Equals(result)) m_engine.UseActions("game_rewarded"); }
		void OnShowCollectionRewarded(string result) { if ("success".Equals(result)) m_engine.UseActions("collection_rewarded"); }
		void OnShowGameRewarded(string result) { if ("success".Equals(result)) m_engine.UseActions("game_rewarded"); }
		void OnShowGameReliveRewarded(string result) { if ("success".Equals(result)) m_engine.UseActions("game_relive_rewarded"); }
		void OnShowRouletteRewarded(string result) { if ("success".Equals(result)) m_engine.UseActions("roulette_rewarded"); }

		void OnShowGameInterstitial() {
			m_log.Debug("ShowGameInterstitialAd");
			m_engine.UseActions("game_interstitial");
		}

		/// <summary>
		/// These constants hold the same strings the constructor and handlers write as literals;
		/// changing a constant here alone does not change any registered or used key.
		/// </summary>
		private static class ACTIONS {
			/// <summary>
			/// This matches the "banner" key registered in the constructor and checked by
			/// isBannerVisible.
			/// </summary>
			public const string BANNER = "banner";

			public static class INTERSTITIAL {
				public const string GAME = "game_interstitial";
			}

			public static class REWARDED {
				public const string GAME 			= "game_rewarded";
				public const string GAME_RELIVE		= "game_relive_rewarded";
				public const string ROULETTE 		= "roulette_rewarded";
				public const string COLLECTION 		= "collection_rewarded";
				public const string DAILYBONUS 		= "dailybonus_rewarded";
			}
		}
	}
}
