/*
 * Plays through the hub after HubTest's Start. It covers footer paging with analytics and camera
 * focus, and the hub without its roulette page. It covers the exit prompt on back and the main
 * menu's level counter and PvP lock. It also covers store purchases, the time bonus, a collection
 * knife, a set grab and a paid roulette spin. Results are read from account state, view texts and
 * the captured log.
 */
using System.Linq;
using Assets._GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.model.levels;
using Assets.game.scenes;
using Assets.game.views.alertBox;
using Assets.game.views.collection;
using Assets.game.views.header;
using Assets.game.views.mainMenu;
using Assets.game.views.roulette;
using Assets.game.views.store.items;
using Assets.game.views.storeGrab;
using DraneTro.Arch.View;
using TMPro;
using UE;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests.Hub {
    public class HubTests : HubTest {
        [Fact]
        public void FooterAndGoToScreenPageTheHubReportingEachPageAndSettingTheCamera() {
            Start();
            Tap(footer.m_collectionButton);
            Assert.Equal(ScreenType.Collection, hub.activeScreen);
            Assert.True(View<MenuControl>().cameraFocused);
            // GoToScreen switches pages directly, and camera focus follows the page: on for
            // Collection, off for Store.
            hub.GoToScreen(ScreenType.Store);
            Assert.Equal(ScreenType.Store, hub.activeScreen);
            Assert.False(View<MenuControl>().cameraFocused);
            // Analytics appear as log lines: the first footer tap, and each opened screen, with
            // Collection reported as CustomizationScreen and Store as BankScreen.
            Assert.Contains(log, o => o.Contains("FirstInteraction footer_collection"));
            Assert.Contains(log, o => o.Contains("TrackScreenOpen CustomizationScreen"));
            Assert.Contains(log, o => o.Contains("TrackScreenOpen BankScreen"));
        }

        [Fact]
        public void WithoutTheWheelTheHubHasFourPages() {
            // Adding "roulette" to ASDK.on before Start removes the wheel. Going to it stays on
            // Home, the scroll holds four pages and the footer hides the button.
            ASDK.on.Add("roulette");
            Start();
            hub.GoToScreen(ScreenType.Roulette);
            Assert.Equal(ScreenType.Home, hub.activeScreen);
            Assert.Equal(4, View<ScrollSnap>().containerTransform.childCount);
            Assert.False(footer.m_rouletteButton.gameObject.activeSelf);
        }

        [Fact]
        public void BackOnTheHubAsksToExitWithSwappedLabelsAndExitsOnOk() {
            Start();
            Input.Press(KeyCode.Escape);
            Frames(1);
            var alert = View<AlertBoxView>();
            // The exit alert swaps the usual roles: the positive button reads Stay, and the
            // negative one reads Exit and requests quit.
            Assert.Equal("Stay", alert.m_positiveButton.GetComponentInChildren<TMP_Text>().text);
            Assert.Equal("Exit", alert.m_negativeButton.GetComponentInChildren<TMP_Text>().text);
            Tap(alert.m_negativeButton);
            Assert.True(Host.quitRequested);
        }

        [Fact]
        public void MainMenuShowsTheNextLevelAndLocksPvpUntilTheTutorialChapterIsDone() {
            Start();
            var menu = View<MainMenuView>();
            // A fresh account shows level 1 and PvP locked at 0 of 3.
            Assert.Equal("1", menu.pveCounterText.text);
            Assert.True(menu.pvpLockedRoot.activeSelf);
            Assert.Equal("0/3", menu.pvpLockText.text);
            foreach (var level in new[] { "level1", "level2", "level3" })
                account.SaveDataForLevel(level, new LevelData { stars = 3, seconds = 20 });
            account.AddLevel("level4");
            Frames(1);
            Assert.Equal("4", menu.pveCounterText.text);
            Assert.True(menu.pvpUnlockedRoot.activeSelf);
            // After "removedLevel" is added the counter reads 0, and tapping play still leaves the
            // hub as the active scene.
            account.AddLevel("removedLevel");
            Frames(1);
            Assert.Equal("0", menu.pveCounterText.text);
            Tap(menu.m_playButton);
            Assert.NotNull(hub);
        }

        [Fact]
        public void StoreOfferWaitsForPaymentAndTheRewardedOfferPaysAfterTheAd() {
            Start();
            Tap(footer.m_shopButton);
            // Offers are told apart by their amount label.
            var offer = View<StorePurchaseItemView>(o => o.model.amount == "x50");
            Tap(offer.m_buyButton);
            // While ASDK.paid is false the purchase pays nothing. Once it is true the same button
            // adds 50 tickets, and the x5 offer then adds 5 more without payment.
            Frames(2);
            Assert.Equal(0, account.tickets);
            ASDK.paid = true;
            Tap(offer.m_buyButton);
            Frames(2);
            Assert.Equal(50, account.tickets);
            Tap(View<StorePurchaseItemView>(o => o.model.amount == "x5").m_buyButton);
            Frames(2);
            Assert.Equal(55, account.tickets);
        }

        [Fact]
        public void StoreTimeBonusAdAddsTheSkinnerBoxTicketAndShowsEachAward() {
            Start();
            Tap(footer.m_shopButton);
            Tap(View<StoreBonusItemView>().m_openButton);
            Frames(1);
            // The bonus adds gold and a ticket at once: 150 is the starting 50 plus the x100 shown
            // first, and the ticket shows as x1 after the first grab.
            Assert.Equal((150, 1), (account.gold, account.tickets));
            Assert.Equal("x100", View<StoreGrabView>().m_amount.text);
            Tap(View<StoreGrabView>().m_grabButton);
            Assert.Equal("x1", View<StoreGrabView>().m_amount.text);
        }

        [Fact]
        public void CollectionKnifeIsBoughtWithGoldAndActivatedButRefusedWithoutGold() {
            Start();
            Tap(footer.m_collectionButton);
            // Knives are matched by their key through IHasKey; without enough gold the tap buys
            // nothing.
            var knife = View<CollectionItemView>(o => ((IHasKey)o.model).key.ToString() == "knife_gold");
            Tap(knife.m_button);
            Assert.False(account.HasKnife("knife_gold"));
            account.AddGold(200);
            Tap(knife.m_button);
            // After adding 200 the account holds 250, and 50 left after buying puts the knife's
            // price at 200.
            Assert.Equal(50, account.gold);
            Assert.Equal("knife_gold", account.activeKnife.value);
            // Buying also makes it the active knife and puts it on the menu character's profile.
            Assert.Equal("knife_gold", View<MenuControl>().profile.knife);
        }

        [Fact]
        public void CompleteSetIsGrabbedOnce() {
            Start();
            // The footer badge shows one grabbable set at first and is empty once it is grabbed.
            Assert.Equal("1", footer.m_newSets.text);
            Tap(footer.m_SetsButton);
            var set = View<SetView>(o => o.model.canGrab);
            Tap(set.m_grabButton);
            Tap(View<StoreGrabView>().m_grabButton);
            // The second grab tap changes nothing: gold stays at 150 and the set is listed once.
            Tap(set.m_grabButton);
            Assert.Equal(150, account.gold);
            Assert.Equal(new[] { "set_basic" }, account.grabbedSets.value);
            Assert.True(set.m_grabbed.activeSelf);
            Assert.Equal("", footer.m_newSets.text);
        }

        [Fact]
        public void RouletteSpinIsPaidWithGoldAndTheCounterEndsOnTheTotal() {
            Start();
            // The extra 50 gold pays for the spin.
            account.AddGold(50);
            Tap(footer.m_rouletteButton);
            Tap(View<RouletteView>().m_spinButton);
            var award = account.gold;
            // After paying, gold holds exactly one of the three awards. The header counter still
            // shows less right after the grab and reaches the total within 20 frames.
            Assert.Contains(award, new[] { 30, 80, 250 });
            var counter = View<HeaderView>().m_gold.m_value;
            Tap(View<StoreGrabView>().m_grabButton);
            Assert.True(int.Parse(counter.text) < award);
            Frames(20);
            Assert.Equal(award.ToString(), counter.text);
        }
    }
}
