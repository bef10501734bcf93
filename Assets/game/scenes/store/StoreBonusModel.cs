/*
 * View model for the store's time-bonus tile. It exposes a countdown string built from
 * AdsTimeBonus.timeLeft and a readiness flag from hasBonus. Open logs the interaction and runs the
 * grab-award command.
 */
#region

using System;
using Assets.game.logic.adsTimeBonus;
using Assets.game.logic.analytics;
using Assets.game.scenes.commands;
using Assets.game.views.store.items;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Localization;
using DraneTro.Unity;

#endregion

namespace Assets.game.scenes.store
{
    [AttachView( "prefabs/store/Bonus Item Template" )]
    public class StoreBonusModel : ViewModel, IStoreBonusModel
    {
        private IAtom<string> m_timeMem;
        private readonly AdsTimeBonus m_bonus = Locator.Resolve<AdsTimeBonus>();
        private readonly IAnalytics m_analytics = Locator.Resolve<IAnalytics>();

        public StoreBonusModel(Key key)
            : base( key )
        {
        }

        public string time
        {
            get
            {
                return Atom.Of( ref m_timeMem, () =>
                {
                    var timeLeft = m_bonus.timeLeft.value;
                    // Hours come from TotalHours truncated, so 26 hours 5 minutes gives hour 26,
                    // not 2. Under an hour the text switches to minutes and seconds, and under a
                    // minute to seconds only; 42 seconds gives TIME_S with 42.
                    int hour = (int) timeLeft.TotalHours;
                    int minute = timeLeft.Minutes;
                    int second = timeLeft.Seconds;

                    if (hour >= 1)
                        return Localization.Localize( "TIME_H_M", "hour", hour, "min", minute );

                    if (minute >= 1)
                        return Localization.Localize( "TIME_M_S", "min", minute, "sec", second );

                    return Localization.Localize( "TIME_S", "sec", second );
                } );
            }
        }

        public bool isReady { get { return m_bonus.hasBonus.value; } }

        public void Open()
        {
            m_analytics.FirstInteraction( "store_grab_bonus" );
            new GrabAdsTimeBonusAwardCommand()
            .Execute()
            .Catch(new Action<OperationCanceledException>((ex) => { }));
        }
    }
}
