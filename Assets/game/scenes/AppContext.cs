/*
 * Builds the shared header and footer once, from the account balances, the ad and set state and
 * the router, then keeps them in step with what each scene asks for. Scenes pass their HeaderState
 * to ShowHeader, the hub reports its page to MainMenuScroll, purchases go through ExecuteCommand,
 * and currency animations go through SimulateCurrency to the header. The footer badges are
 * computed functions, so they follow the account, sets and ads as these change.
 */
using Assets.game.commands;
using Assets.game.logic.account;
using Assets.game.logic.ads;
using Assets.game.logic.adsTimeBonus;
using Assets.game.logic.sets;
using Assets.game.scenes.authors;
using Assets.game.views.currencies;
using Assets.game.views.footerPanel;
using Assets.game.views.header;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game.scenes
{
    /// <summary>
    /// Holds the header and the footer the scenes show; footer buttons page the hub and its
    /// badges count the sets ready to grab and the spins available.
    /// </summary>
    internal class AppContext : IAppContext
    {
        private readonly HeaderView m_header;
        private readonly FooterPanelView m_footer;

        public AppContext()
        {
            var account = Locator.Resolve<IAccount>();
            var ads = Locator.Resolve<Ads>();
            var sets = Locator.Resolve<Sets>();
            // Resolved as the interface and cast to the concrete AppRouter, whose OpenHub and Back
            // the header and footer call.
            var router = (AppRouter)Locator.Resolve<IAppRouter>();

            // Balances are wrapped in functions so the header reads them live; the back action
            // goes to the router's Back and the last action pushes the authors scene.
            m_header = UIViews.Resolve<HeaderView, HeaderModel>(Defines.UI.Header, new HeaderModel(
                Atom.Func(() => account.gold), Atom.Func(() => account.tickets), Atom.Func(() => account.energy),
                router.Back, () => router.PushScene(() => new AuthorsScene(), false)));
            m_footer = UIViews.Resolve<FooterPanelView, IFooterPaneModel>(Defines.UI.FooterPanel, new FooterPanelModel
            {
                onShopClick = () => router.OpenHub(ScreenType.Store),
                onSetsClick = () => router.OpenHub(ScreenType.Sets),
                onPlayClick = () => router.OpenHub(ScreenType.Home),
                onCollectionClick = () => router.OpenHub(ScreenType.Collection),
                onRouletteClick = () => router.OpenHub(ScreenType.Roulette),
                newSets = Atom.Func(() => Badge(sets.readyCount)),
                canSpin = Atom.Func(() =>
                {
                    // The badge counts spins the gold pays for, e.g. 250 gold at a fee of 100
                    // shows 2; with too little gold a ready roulette ad shows 1, otherwise no
                    // badge.
                    var fee = (int) account.spinGoldFee.value;
                    return Badge(account.gold >= fee ? account.gold / fee : ads.IsRouletteRewardedReady ? 1 : 0);
                }),
                newBonus = Locator.Resolve<AdsTimeBonus>().hasBonus
            });
            m_header.Show();
            // Applies the default state until a scene sets its own.
            ShowHeader(null);
        }

        public Future<BuyItemCommandResult> ExecuteCommand(BuyItemCommand command)
        {
            return command.Execute();
        }

        /// <summary>
        /// A hidden footer moves no highlight; the hub sends its page again once it shows.
        /// </summary>
        public void MainMenuScroll(int pageIndex)
        {
            if (m_footer.gameObject.activeSelf)
                m_footer.OnScroll(pageIndex);
        }

        /// <summary>
        /// A scene without a header state shows neither header nor footer.
        /// </summary>
        public void ShowHeader(HeaderState state)
        {
            state = state ?? new HeaderState();
            m_header.SetVisible(state.back, state.gold, state.ticket, state.energy, state.settings);
            if (state.footer)
                m_footer.Show();
            else
                m_footer.Hide();
        }

        public void SimulateCurrency(string currency, int amount, Vector3 point, CurrencyPositionType positionType)
        {
            m_header.Simulate(currency, amount, point, positionType);
        }

        private static string Badge(int count)
        {
            // Zero or fewer gives empty badge text; e.g. 3 gives "3".
            return count > 0 ? count.ToString() : string.Empty;
        }
    }
}
