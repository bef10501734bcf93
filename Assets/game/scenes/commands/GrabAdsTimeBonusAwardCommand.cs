/*
 * Shows a rewarded ad for the time bonus, then passes the configured award through the skinner
 * box. It grants each resulting award, restarts AdsTimeBonus, and opens an overlay award popup for
 * each award in turn. Each step is chained with Then on the previous future.
 */
using Assets.game.commands;
using Assets.game.logic.adSkinnerBox;
using Assets.game.logic.ads;
using Assets.game.logic.adsTimeBonus;
using DraneTro.Async;
using DraneTro.Unity;
using static DraneTro.Localization.StaticImport;

namespace Assets.game.scenes.commands
{
    public class GrabAdsTimeBonusAwardCommand
    {
        private readonly Ads m_ads = Locator.Resolve<Ads>();
        private readonly AdsTimeBonus m_bonus = Locator.Resolve<AdsTimeBonus>();
        private readonly AppSettings m_settings = Locator.Resolve<AppSettings>();
        private readonly AdSkinnerBox m_skinnerBox = Locator.Resolve<AdSkinnerBox>();
        private readonly IAppRouter m_router = Locator.Resolve<IAppRouter>();

        public Future Execute()
        {
            return m_ads.ShowAdsTimeBonusRewarded().Then(() =>
            {
                // The awards returned by PutAward, not the configured award itself, are the ones
                // granted and shown.
                var awards = m_skinnerBox.PutAward(new[] { m_settings.adsTimeBonusAward });
                return Future.ForEach(awards, o => new GrantAwardCommand(o).Execute())
                    .Then(m_bonus.Restart)
                    .Then(() => Future.ForEach(awards, o => m_router.OpenGrab(L("YOUR_AWARD"), o, true)));
            });
        }
    }
}
