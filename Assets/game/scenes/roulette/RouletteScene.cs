using System;
using Assets.game.commands;
using Assets.game.logic.account;
using Assets.game.logic.ads;
using Assets.game.logic.dropSystem;
using Assets.game.views.roulette;
using DraneTro.Async;
using DraneTro.Localization;
using DraneTro.Unity;

namespace Assets.game.scenes.roulette
{
    /// <summary>
    /// Wheel page: a spin costs the spin fee in gold, or a rewarded ad while the gold is short and
    /// an ad is allowed; the award is drawn from the roulette drop table, granted and then shown.
    /// </summary>
    internal class RouletteScene : SingleViewScene<RouletteView, IRouletteModel>
    {
        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private readonly Ads m_ads = Locator.Resolve<Ads>();
        private readonly IAwardBuilder m_awardBuilder = Locator.Resolve<IAwardBuilder>();

        public RouletteScene()
        {
            SetHeader(new HeaderState { back = false, gold = true, ticket = true, energy = true, settings = true, footer = true });

            var fee = Atom.Func(() => (int) m_account.spinGoldFee.value);
            var byAd = Atom.Func(() => m_account.gold < fee.value && m_ads.IsRouletteRewardedReady);
            CreateView(Defines.UI.Roulette, new RouletteModel(
                Atom.Func(() => Localization.Localize("PRICE_GOLD", "num", fee.value)),
                Atom.Func(() => m_account.gold >= fee.value || byAd.value),
                byAd,
                Spin));
        }

        private void Spin()
        {
            // Taps while the page is not active, such as under the award screen, are ignored.
            if (sceneState != SceneState.Active)
                return;

            var fee = (int) m_account.spinGoldFee.value;
            Future paid;
            if (m_account.gold >= fee)
            {
                m_account.AddGold(-fee);
                paid = Future.Value();
            }
            else if (m_ads.IsRouletteRewardedReady)
                paid = m_ads.ShowRouletteRewarded();
            else
                return;

            paid.Then(() =>
            {
                var award = m_awardBuilder.BuildAward(Defines.Drops.Roulette);
                return new GrantAwardCommand(award).Execute().Then(() => router.OpenGrab(Localization.Localize("YOUR_AWARD"), award, true));
            })
            .Catch(new Action<OperationCanceledException>(ex => { }));
        }
    }
}
