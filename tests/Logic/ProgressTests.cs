/*
 * Checks progress-related logic services against the default game data. Each test resolves a
 * service through Get or builds a helper, drives it through the account or its own methods, and
 * asserts values that come from the data: chapter size, bonus amounts, timers, drop tables, quests
 * and product kinds. All tests share the fresh account from LogicTestBase, so the expected numbers
 * assume its starting state.
 */
using System;
using System.Linq;
using System.Threading;
using Assets.game;
using Assets.game.logic.adsTimeBonus;
using Assets.game.logic.dropSystem;
using Assets.game.logic.energy;
using Assets.game.logic.starterpack;
using Assets.game.logic.storeRepo;
using Assets.game.logic.tutorialChapter;
using Assets.game.logic.weekBonus;
using Assets.game.model.levels;
using Assets.game.model.shared.award;
using Assets.game.scenes.helpers;
using DraneTro.Storage;
using Xunit;

namespace Tests.Logic {
    public class ProgressTests : LogicTestBase {
        [Fact]
        public void TutorialChapterCountsRecordedLevelsOfTheFirstChapter() {
            var tutorial = Get<TutorialChapterLogic>();
            // The first chapter has three levels, and a fresh account has data recorded for none
            // of them.
            Assert.Equal((0, 3, false), (tutorial.completedLevels, tutorial.totalLevels, tutorial.isCompleted));
            foreach(var level in new[] { "level1", "level4", "level2" })
                account.SaveDataForLevel(level, new LevelData { stars = 1, seconds = 50 });
            // level4 is outside the first chapter, so only level1 and level2 count, giving 2 of 3.
            Assert.Equal((2, false), (tutorial.completedLevels, tutorial.isCompleted));
            account.SaveDataForLevel("level3", new LevelData { stars = 2, seconds = 40 });
            Assert.True(tutorial.isCompleted);
        }

        [Fact]
        public void EnergyIsSpentOrRefused() {
            var energy = Get<EnergyLogic>();
            // From the starting 5 energy, spending 3 succeeds and leaves 2. The second request for
            // 3 is more than is left, so it is refused and nothing is taken.
            Assert.True(energy.TryUseEnergy(3));
            Assert.Equal(2, account.energy);
            Assert.False(energy.TryUseEnergy(3));
            Assert.Equal(2, account.energy);
        }

        [Fact]
        public void WeekBonusGoesFromDayZeroToAClaimableDayOne() {
            var bonus = Get<WeekBonus>();
            // Before activation the day is 0 and nothing can be claimed. ActivateNextBonus moves
            // to day 1, whose award is 50 gold.
            Assert.Equal((0, false), (bonus.currentDay.value, bonus.canGetNextBonus.value));
            bonus.ActivateNextBonus();
            Assert.Equal((1, true), (bonus.currentDay.value, bonus.canGetNextBonus.value));
            Assert.Equal(AwardDef.NewGoldAward(50), bonus.award);
        }

        [Fact]
        public void StarterpackRunsOutAndIsHiddenAndRenewed() {
            var pack = Get<Starterpack>();
            Assert.True(pack.isCurrentActive);
            // A fresh starterpack lasts 48 hours, and the lower bound allows for the time that
            // passed since it started.
            Assert.InRange(pack.currentActiveTimeLeft.TotalHours, 47.99, 48);
            pack.Hide();
            Assert.False(pack.isCurrentActive);
            pack.Renew();
            Assert.True(pack.isCurrentActive);
            // The end time is read from the "starterpack.end" storage key. Writing a time one
            // minute in the past makes a newly built Starterpack see itself as expired.
            AtomStorage.DateTimeValue(Get<IStorage>(), "starterpack.end").value = DateTime.Now.AddMinutes(-1);
            Assert.False(new Starterpack().isCurrentActive);
        }

        [Fact]
        public void TimeBonusCountsDownAndIsSkipped() {
            var bonus = Get<AdsTimeBonus>();
            Assert.True(bonus.hasBonus.value);
            bonus.Restart();
            // Restart sets the timer to 240 minutes and withdraws the bonus until the timer runs
            // out.
            Assert.Equal((TimeSpan.FromMinutes(240), false), (bonus.timeLeft.value, bonus.hasBonus.value));
            // Over a second of wall-clock sleep plus one 1-second frame gives the countdown a
            // chance to drop below 240 minutes.
            Thread.Sleep(1100);
            Frames(1, 1f);
            Assert.True(bonus.timeLeft.value < TimeSpan.FromMinutes(240));
            // SkipTimer zeroes the timer and makes the bonus available again at once.
            bonus.SkipTimer();
            Assert.Equal((TimeSpan.Zero, true), (bonus.timeLeft.value, bonus.hasBonus.value));
        }

        [Fact]
        public void DropTableRollsOnlyItsOwnAwards() {
            var wooden = new[] { AwardDef.NewGoldAward(20), AwardDef.NewGoldAward(50), AwardDef.NewTicketAward(1) };
            // One hundred rolls make it very likely that each wooden chest entry appears.
            // Comparing sets fails both on an award from outside the table and on an entry that
            // never came up.
            var rolled = Enumerable.Range(0, 100).Select(_ => Get<IAwardBuilder>().BuildAward(Defines.Drops.WoodenChest)).Distinct();
            Assert.Equal(wooden.ToHashSet(), rolled.ToHashSet());
        }

        [Fact]
        public void QuestHelperFollowsTheCurrentQuestUntilNoneIsLeft() {
            var helper = new QuestHelper();
            // With only level1 unlocked, quest 1 (unlock 3 levels) stands at 1/3, or 0.333.
            Assert.Equal("Quest 1 of 2", helper.GetQuestLocalizedTitle());
            Assert.Equal("Unlock 3 levels", helper.GetQuestLocalizedDescription());
            Assert.Equal("1/3", helper.GetQuestLocalizedProgress());
            Assert.Equal(1f / 3, helper.GetQuestProgress01());
            account.AddLevel("level2");
            account.AddLevel("level3");
            // Two more levels finish quest 1, and quest 2 starts at 0/2. The two knives added next
            // complete it.
            Assert.Equal(("Quest 2 of 2", "0/2"), (helper.GetQuestLocalizedTitle(), helper.GetQuestLocalizedProgress()));
            account.AddKnife("knife_gold");
            account.AddKnife("knife_ads");
            // Once no quest is left, the title is empty, progress is full and the helper cannot be
            // closed.
            Assert.Equal("", helper.GetQuestLocalizedTitle());
            Assert.Equal("New quests are coming soon", helper.GetQuestLocalizedDescription());
            Assert.Equal(1f, helper.GetQuestProgress01());
            Assert.False(helper.CanClose());
        }

        [Fact]
        public void ProductTypeOfEachKind() {
            var store = Get<StoreRepo>();
            var keys = new[] { "ticket6", "starterpack", "knife_real", "character_real", "box_ads", "level4", "unknown" };
            // Each known key maps to its product kind, and an unknown key gives null.
            Assert.Equal(new[] { "ticket", "starterpack", "knife", "character", "box", "level", null }, keys.Select(store.GetProductType));
        }
    }
}
