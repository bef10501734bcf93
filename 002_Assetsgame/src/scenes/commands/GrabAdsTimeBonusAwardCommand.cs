using Assets.game.commands;
using Assets.game.logic.ads;
using Assets.game.logic.adsTimeBonus;
using DraneTro.Async;
using DraneTro.Unity;

namespace Assets.game.scenes.commands
{
    public class GrabAdsTimeBonusAwardCommand
    {
        private readonly Ads m_ads = Locator.Resolve<Ads>();
        private readonly AdsTimeBonus m_bonus = Locator.Resolve<AdsTimeBonus>();
        private readonly AppSettings m_settings = Locator.Resolve<AppSettings>();

        public Future Execute()
        {
            return m_ads.ShowAdsTimeBonusRewarded()
                .Then(() => new GrantAwardCommand(m_settings.adsTimeBonusAward).Execute())
                .Then(m_bonus.Restart);
        }
    }
}
