/*
 * Checks the store layer on a UnityStore built from the product settings resource and registered
 * in the Locator, with Dispose unregistering it before the base teardown. The ASDK fields paid,
 * answer and price set what the store sees for payment, which product is granted and the shown
 * price. FB.loginSucceeds sets the login outcome. PriceHelper texts and buying an item for gold
 * through BuyItemCommand are checked as well.
 */
using System;
using Assets.game.commands;
using Assets.game.logic.facebook;
using Assets.game.logic.starterpack;
using Assets.game.model.shared.award;
using Assets.game.model.shared.price;
using Assets.game.scenes.helpers;
using DraneTro.Purchasing;
using DraneTro.Purchasing.Unity;
using DraneTro.Unity;
using Facebook.Unity;
using Tests.Logic;
using UE;
using UnityEngine;
using Xunit;

namespace Tests.Store {
    public class StoreTests : LogicTestBase {
        readonly UnityStore store = new UnityStore();

        public StoreTests() {
            Locator.Register<IStore>(store);
            store.Initialize(Resources.Load<UnityStoreProductsSettings>("data/UnityStoreProducts"));
        }

        public override void Dispose() {
            Locator.Unregister<IStore>();
            base.Dispose();
        }

        [Fact]
        public void BuyProductWaitsForTheSdkToPayTheAlias() {
            // The price reads "..." until the SDK reports one.
            Assert.Equal("...", store.GetProductPrice("ticket2"));
            var unpaid = store.BuyProduct("ticket2");
            Frames(3);
            // Without ASDK.paid the purchase stays pending across three frames.
            Assert.False(unpaid.isCompleted);

            ASDK.paid = true;
            var paid = store.BuyProduct("ticket2");
            Frames(1);
            Assert.True(paid.isCompleted && !paid.isFailed);
            // The purchase completes without error, yet no tickets are granted here.
            Assert.Equal(0, account.tickets);
        }

        [Fact]
        public void SdkAnswersGrantTheirProducts() {
            // The product granted follows ASDK.answer and not the key passed in: ticket6 gives 50
            // tickets and disables ads.
            ASDK.answer = "ticket6";
            store.BuyProduct("ticket2");
            Frames(1);
            Assert.Equal(50, account.tickets);
            Assert.True(account.adsDisabled.value);

            // The starterpack item grants its knife, character and box plus 20 tickets, taking 50
            // to 70.
            ASDK.answer = Get<Starterpack>().currentItem.key;
            store.BuyProduct("ticket2");
            Frames(1);
            Assert.True(account.HasKnife("knife_real") && account.HasCharacter("character_real") && account.HasBox("box_ads"));
            Assert.Equal(70, account.tickets);

            // An ASDK_ key completes at once and adds 120 tickets, taking 70 to 190.
            Assert.True(store.BuyProduct("ASDK_ticket15").isCompleted);
            Assert.Equal(190, account.tickets);
        }

        [Fact]
        public void RestoreBeforeInitialisationFails() {
            var restore = store.RestorePurchases();
            // The restore fails immediately, with a StoreException whose error is
            // StoreNotInitialized.
            Assert.Equal(StoreError.StoreNotInitialized, ((StoreException) restore.error).error);
        }

        [Fact]
        public void PriceHelperTexts() {
            var prices = new PriceHelper();
            Assert.Equal("Watch 3 ads", prices.GetLocalizedPrice("knife_ads", new PriceDef { type = PriceType.Ads, amount = 3 }));
            Assert.Equal("200 gold", prices.GetLocalizedPrice("knife_gold", new PriceDef { type = PriceType.Gold, amount = 200 }));
            Assert.Equal("30 tickets", prices.GetLocalizedPrice("knife_ticket", new PriceDef { type = PriceType.Ticket, amount = 30 }));
            Assert.Equal("Free", prices.GetLocalizedPrice("knife_fb", new PriceDef { type = PriceType.FacebookConnect }));
            // A default PriceDef gives empty text. A real price with no SDK price reads
            // "Unavailable".
            Assert.Equal("", prices.GetLocalizedPrice("knife_basic", new PriceDef()));
            Assert.Equal("Unavailable", prices.GetLocalizedPrice("knife_real", PriceDef.NewReal()));

            ASDK.price = "5<sprite name=ticket>";
            var real = PriceDef.NewReal();
            // With an SDK price set, its text is shown as is, and the PriceDef itself is changed
            // to type Ticket with amount 5.
            Assert.Equal(ASDK.price, prices.GetLocalizedPrice("knife_real", real));
            Assert.Equal(PriceType.Ticket, real.type);
            Assert.Equal(5, real.amount);

            // knife_quest needs quest 1, while a gold knife has no requirement text.
            Assert.Equal("Complete quest 1 to unlock", prices.GetLocalizedRequirement(AwardDef.NewKnifeAward("knife_quest")));
            Assert.Equal("", prices.GetLocalizedRequirement(AwardDef.NewKnifeAward("knife_gold")));
        }

        [Fact]
        public void FacebookConnectsAndFallsBackWhenLoginFails() {
            var facebook = new FacebookLogic();
            Frames(1);
            Assert.Equal(FacebookLogic.State.NotConnected, facebook.ConnectState);
            facebook.Connect();
            // Connect moves to Connecting at once and to Connected one frame later.
            Assert.Equal(FacebookLogic.State.Connecting, facebook.ConnectState);
            Frames(1);
            Assert.Equal(FacebookLogic.State.Connected, facebook.ConnectState);

            FB.LogOut();
            // After logging out, a failing login makes Connect fall back to NotConnected.
            FB.loginSucceeds = false;
            facebook.Connect();
            Frames(1);
            Assert.Equal(FacebookLogic.State.NotConnected, facebook.ConnectState);
        }

        [Fact]
        public void BuyItemForGold() {
            var knife = AwardDef.NewKnifeAward("knife_gold");
            var price = new PriceDef { type = PriceType.Gold, amount = 200 };
            account.AddGold(150);
            // 150 gold is short of the 200 price, so the result is None and nothing is spent or
            // granted.
            Assert.Equal(BuyItemCommandResult.None, new BuyItemCommand("knife_gold", price, knife).Execute().value);
            Assert.False(account.HasKnife("knife_gold"));

            account.AddGold(100);
            // After adding 100 the account holds 250, so the purchase succeeds, the knife is owned
            // and 50 gold remains.
            Assert.Equal(BuyItemCommandResult.Full, new BuyItemCommand("knife_gold", price, knife).Execute().value);
            Assert.True(account.HasKnife("knife_gold"));
            Assert.Equal(50, account.gold);
        }
    }
}
