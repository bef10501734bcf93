/*
 * Tests the ad rule engine, the ads facade, the award pattern of AdSkinnerBox and the RateUs
 * counter against the storage provided by LogicTestBase. Some of these keep their state under
 * storage keys, so a second engine or object built the same way sees what the first one wrote, and
 * the tests read those keys directly to check it. Frames(1) after showing an ad lets its result
 * come in before the assertions.
 */
using System;
using System.Linq;
using Assets.game.logic.adSkinnerBox;
using Assets.game.logic.ads;
using Assets.game.logic.rateUs;
using Assets.game.model.ads;
using Assets.game.model.shared.award;
using DraneTro.Purchasing;
using DraneTro.Purchasing.Unity;
using DraneTro.Storage;
using DraneTro.Unity;
using Tests.Logic;
using UE;
using UnityEngine;
using Xunit;

namespace Tests.Ads {
    public class AdsTests : LogicTestBase {
        /// <summary>
        /// Registers an IStore with Locator for the life of each test instance; Dispose unregisters
        /// it before the base teardown, so no test sees another's store.
        /// </summary>
        public AdsTests() => Locator.Register<IStore>(new UnityStore());

        public override void Dispose() {
            Locator.Unregister<IStore>();
            base.Dispose();
        }

        static IStorage storage => Get<IStorage>();

        /// <summary>
        /// Wraps one rule in an item registered under the key "x", which each engine test then
        /// checks and uses.
        /// </summary>
        static AdsEngine Engine(AdsActionDef rule) {
            var engine = new AdsEngine();
            engine.RegisterActions("x", new AdsItemDef { actions = new[] { rule } });
            return engine;
        }

        /// <summary>
        /// Builds the ads facade from the ads definition asset at data/ads under the Resources
        /// root.
        /// </summary>
        static Assets.game.logic.ads.Ads NewAds() => new Assets.game.logic.ads.Ads(Resources.Load<AdsDef>("data/ads"));

        [Fact]
        public void CompareRuleLocksUntilTheCountAndRestartsAfterUse() {
            var sessions = 1;
            var engine = Engine(new AdsActionDef { type = "compare", name = "s", variable = "sessions_count", comp = "greater_or_equal", value = 2, afterUse = "restart" });
            engine.RegisterVariable("sessions_count", () => sessions);
            Assert.False(engine.CheckActions("x"));
            sessions = 2;
            Assert.True(engine.CheckActions("x"));
            // After this use at 2 sessions, restart makes the rule fail again at that same count;
            // it passes once the count reaches 4.
            engine.UseActions("x");
            Assert.False(engine.CheckActions("x"));
            sessions = 4;
            Assert.True(engine.CheckActions("x"));
        }

        [Fact]
        public void IntervalRuleAllowsTwoUsesAndKeepsTheirTimes() {
            // Two uses are allowed per 10-minute interval; serializeAs names the storage key that
            // keeps the use times.
            var rule = new AdsActionDef { type = "interval_minutes", name = "i", value = 10, countPerInterval = 2, serializeAs = "ads.i" };
            var engine = Engine(rule);
            engine.UseActions("x");
            Assert.True(engine.CheckActions("x"));
            engine.UseActions("x");
            Assert.False(engine.CheckActions("x"));
            // A fresh engine with the same rule still fails, so the two use times were read back
            // from storage rather than kept only in the first engine.
            Assert.False(Engine(rule).CheckActions("x"));
        }

        [Fact]
        public void RouletteRulePassesBetweenPercentAndFee() {
            var engine = Engine(new AdsActionDef { type = "roulette_gold_fee_percent", name = "r", percent = 0.5f });
            // Added gold totals 50, 51 and 100 across the three checks; with percent 0.5 only the
            // 51 case passes.
            account.AddGold(50);
            Assert.False(engine.CheckActions("x"));
            account.AddGold(1);
            Assert.True(engine.CheckActions("x"));
            account.AddGold(49);
            Assert.False(engine.CheckActions("x"));
        }

        [Fact]
        public void WatchedAdUsesItsRulesAndSkippedAdFails() {
            var ads = NewAds();
            ads.ShowGameDoubleRewarded();
            Frames(1);
            // Showing a rewarded ad and stepping one frame stores its use times under this key.
            var times = storage.GetString("ads.game_rewarded");
            Assert.NotEqual("", times);

            // A skipped ad fails the show with OperationCanceledException and records no use,
            // which the unchanged key below confirms.
            ASDK.adResult = "skipped";
            var chest = ads.ShowChestRewarded();
            Frames(1);
            Assert.IsType<OperationCanceledException>(chest.error);
            Assert.Equal(times, storage.GetString("ads.game_rewarded"));
        }

        [Fact]
        public void NoAdsFlagMakesNothingReady() {
            var ads = NewAds();
            ASDK.on.Add("noAd");
            Assert.False(ads.IsGameDoubleRewardedReady || ads.IsGameReliveRewardedReady || ads.IsRouletteRewardedReady || ads.IsCollectionRewardedReady
                || ads.IsAdsTimeBonusRewardedReady || ads.IsChestRewardedReady || ads.IsGameInterstialReady);
        }

        [Fact]
        public void SkinnerBoxFollowsTheDayPatternAndANewDayStartsAfter12Hours() {
            var none = new AwardDef[0];
            var box = new AdSkinnerBox();
            // Given an empty award list the box still returns one award on every call but the
            // fifth.
            Assert.Equal(new[] { 1, 1, 1, 1, 0, 1 }, Enumerable.Range(0, 6).Select(_ => box.PutAward(none).Length));

            // Backdating the stored last day by 12 hours makes a new box start a new day, which
            // follows the pattern 1, 0, 1, 1.
            AtomStorage.DateTimeValue(storage, "adskbox.ld").value = DateTime.Now.AddHours(-12);
            box = new AdSkinnerBox();
            Assert.Equal(new[] { 1, 0, 1, 1 }, Enumerable.Range(0, 4).Select(_ => box.PutAward(none).Length));
        }

        [Fact]
        public void RateUsCountsUntilRatedAndKeepsIt() {
            var rateUs = new RateUs();
            rateUs.OnNewLevelComplete();
            rateUs.OnNewLevelComplete();
            // Each completed level adds one to the count kept under ru.cc.
            Assert.Equal(2, storage.GetInt("ru.cc"));
            rateUs.OnRateUs();
            // Once rated, even a new RateUs sets the count to -1 on the next level, so the rating
            // lives in storage, not in the instance.
            new RateUs().OnNewLevelComplete();
            Assert.Equal(-1, storage.GetInt("ru.cc"));
            // Cancelling on the old instance replaces the -1 with 0.
            rateUs.OnRateUsCancel();
            Assert.Equal(0, storage.GetInt("ru.cc"));
        }
    }
}
