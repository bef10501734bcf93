/*
 * Exercises the award popups on the booted app: a store grab scene and its callback, claiming the
 * week bonus through the router, and the Facebook promo. The promo connects and then grants its
 * awards with one grab popup queued per connect award. Each test pushes a scene on the router from
 * BootedTest and taps a button, then lets one frame pass.
 */
using Assets.game.logic.weekBonus;
using Assets.game.model.facebookPromo;
using Assets.game.model.shared.award;
using Assets.game.scenes.facebookPromo;
using Assets.game.scenes.storeGrab;
using Assets.game.views.facebookPromo;
using Assets.game.views.storeGrab;
using DraneTro.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Scenes {
    public class AwardTests : BootedTest {
        [Fact]
        public void GrabRunsItsCallbackOnceAndSelectActivatesTheKnife() {
            var grabs = 0;
            // The callback counts grabs, and tapping select makes the offered knife active.
            router.PushScene(() => new StoreGrabScene("Award", AwardDef.NewKnifeAward("knife_gold"), () => grabs++, false), true);
            var view = View<StoreGrabView>();
            Assert.True(view.grabOnSelect);
            Tap(view.m_selectButton);
            // After the select tap and a direct onGrab call, grabs stands at exactly 1.
            view.model.onGrab();
            Assert.Equal(1, grabs);
            Assert.Equal("knife_gold", account.activeKnife.value);

            // OpenGrab returns a promise that selecting does not complete. Only the grab tap
            // completes it.
            var done = router.OpenGrab("Award", AwardDef.NewKnifeAward("knife_basic"), true);
            view = View<StoreGrabView>();
            Tap(view.m_selectButton);
            Assert.Equal("knife_basic", account.activeKnife.value);
            Assert.True(view.m_selected.activeSelf);
            Assert.False(done.isCompleted);
            Tap(view.m_grabButton);
            Assert.True(done.isCompleted);
        }

        [Fact]
        public void WeekBonusIsClaimedOnce() {
            var bonus = Locator.Resolve<WeekBonus>();
            bonus.ActivateNextBonus();
            // The bonus gold is added as soon as the week bonus opens, before the grab button is
            // tapped.
            var gold = account.gold + bonus.award.amount;
            var done = router.OpenWeekBonus();
            Assert.Equal(gold, account.gold);
            Tap(View<StoreGrabView>().m_grabButton);
            Assert.True(done.isCompleted);

            // After the claim, opening the week bonus again shows no grab popup and adds no gold.
            router.OpenWeekBonus();
            Assert.Null(View<StoreGrabView>());
            Assert.Equal(gold, account.gold);
        }

        [Fact]
        public void FacebookPromoConnectsThenItsAdGrantsTheAwardsAndShowsEachGrab() {
            router.PushScene(() => new FacebookPromoScene(), true);
            var view = View<FacebookPromoView>();
            Assert.True(view.m_connectButton.gameObject.activeSelf);
            // Host.Tap lets no frame pass, so the Connecting state is visible before the
            // connection finishes over the next two frames.
            Host.Tap(view.m_connectButton.gameObject);
            Assert.Equal(FacebookPromoViewModel.ConnectState.Connecting, view.model.state.value);
            Frames(2);
            Assert.True(view.m_grabButton.gameObject.activeSelf);

            var tickets = account.tickets;
            Tap(view.m_grabButton);
            // The promo's grab closes the promo view, adds 10 tickets and grants knife_fb.
            Frames(1);
            Assert.Null(View<FacebookPromoView>());
            Assert.Equal(tickets + 10, account.tickets);
            Assert.True(account.HasKnife("knife_fb"));
            var awards = Locator.Resolve<FacebookPromoDef>().connectAwards;
            // There is one grab popup per connect award, in order, each showing its amount.
            // Tapping one reveals the next, until none is left.
            foreach(var award in awards) {
                var grab = View<StoreGrabView>();
                Assert.Contains(award.amount.ToString(), grab.m_amount.text);
                Tap(grab.m_grabButton);
            }
            Assert.Null(View<StoreGrabView>());
        }
    }
}
