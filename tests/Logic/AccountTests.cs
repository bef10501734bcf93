/*
 * Checks the account service that LogicTestBase registers. The tests grant each award kind through
 * GrantAwardCommand, persist state through a PlayerPrefs save and reload into a new Account, and
 * check the order that AddLevel keeps. Expected values include the fresh account's starting state:
 * level1 unlocked, knife_basic owned and 5 energy.
 */
using Assets.game.commands;
using Assets.game.logic.account;
using Assets.game.model.levels;
using Assets.game.model.shared.award;
using DraneTro.Async;
using UnityEngine;
using Xunit;

namespace Tests.Logic {
    public class AccountTests : LogicTestBase {
        [Fact]
        public void GrantingAppliesEachAwardType() {
            // Atom.Func re-reads account.tickets on each value access, so the same atom shows 0
            // before the grants and 4 after them.
            var tickets = Atom.Func(() => account.tickets);
            Assert.Equal(0, tickets.value);
            foreach(var award in new[] {
                AwardDef.NewGoldAward(30), AwardDef.NewTicketAward(4), new AwardDef { type = AwardType.Energy, amount = 2 },
                AwardDef.NewKnifeAward("knife_gold"), AwardDef.NewCharacterAward("character_gold"), AwardDef.NewBoxAward("box_ticket"),
                AwardDef.NewLevelAward("level2")
            })
                new GrantAwardCommand(award).Execute();
            Assert.Equal(30, account.gold);
            Assert.Equal(4, tickets.value);
            // Seven energy is the starting 5 plus the Energy award's 2.
            Assert.Equal(7, account.energy);
            Assert.True(account.HasKnife("knife_gold"));
            Assert.True(account.HasCharacter("character_gold"));
            Assert.True(account.HasBox("box_ticket"));
            // The level award appends level2 after level1, which a fresh account already has.
            Assert.Equal(new[] { "level1", "level2" }, account.levels.value);
        }

        [Fact]
        public void StateSurvivesAReloadOfPlayerPrefs() {
            account.AddGold(12);
            account.AddKnife("knife_gold");
            account.ActivateKnife("knife_gold");
            account.DisableAds();
            // The name is cleaned before it is stored: the surrounding spaces and the "!" are
            // dropped, so the reload reads "Bob".
            account.SetUserName(" Bob! ");
            account.SaveDataForLevel("level1", new LevelData { stars = 3, seconds = 40 });
            account.AddPvPVisit(5);
            // Saving and reloading PlayerPrefs means the new Account below can only see what was
            // actually written to storage.
            PlayerPrefs.Save();
            PlayerPrefs.Reload();

            // A fresh Account is built, so every value asserted next comes from storage and not
            // from the registered instance.
            var reloaded = new Account();
            Assert.Equal(12, reloaded.gold);
            // knife_basic is the starting knife, so it comes first and knife_gold is appended
            // after it.
            Assert.Equal(new[] { "knife_basic", "knife_gold" }, reloaded.knives.value);
            Assert.Equal("knife_gold", reloaded.activeKnife.value);
            Assert.True(reloaded.adsDisabled.value);
            Assert.Equal("Bob", reloaded.userName.value);
            Assert.Equal(40, reloaded.GetDataForLevel("level1").seconds);
            // A level with no saved data gives null, not an empty LevelData.
            Assert.Null(reloaded.GetDataForLevel("level2"));
            Assert.Equal(5, (int)reloaded.pvpLevelsStarted.value);
        }

        [Fact]
        public void AddLevelKeepsAnUnlockedLevelWhereItIs() {
            // level1 is already unlocked, so adding it again neither moves it nor duplicates it,
            // and the list stays in unlock order.
            account.AddLevel("level2");
            account.AddLevel("level1");
            Assert.Equal(new[] { "level1", "level2" }, account.levels.value);
        }
    }
}
