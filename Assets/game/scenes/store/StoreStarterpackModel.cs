/*
 * View model for the starter pack tile in the store. Its countdown, price and visibility are each
 * produced through Atom.Of from the Starterpack service's current offer, with ownership checked
 * against the account. Buy hands off to the app router's starter pack screen rather than
 * purchasing here.
 */
#region

using System;
using System.Linq;
using Assets.game.logic.account;
using Assets.game.logic.starterpack;
using Assets.game.model.shared.price;
using Assets.game.scenes.helpers;
using Assets.game.views.store;
using Assets.game.views.store.items;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Localization;
using DraneTro.Unity;
using UnityEngine;
using ModeDef = Assets.game.model.shared.mode.ModeDef;

#endregion

namespace Assets.game.scenes.store
{
    [AttachView( "prefabs/store/Starterpack Item Template" )]
    public class StoreStarterpackModel : ViewModel, IStoreStarterpackModel
    {
        private readonly Starterpack m_starterpack = Locator.Resolve<Starterpack>();
        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private readonly IAppRouter m_router = Locator.Resolve<IAppRouter>();
        private readonly PriceHelper m_priceHelper = new PriceHelper();
        private IAtom<string> m_timeLeftMem;
        private IAtom<string> m_priceMem;
        private IAtom<bool> m_visibleMem;

        public StoreStarterpackModel(Key key)
            : base( key )
        {
        }

        public string timeLeft
        {
            get
            {
                return Atom.Of( ref m_timeLeftMem, () =>
                {
                    if (!m_starterpack.isCurrentActive)
                        return String.Empty;

                    var timeLeft = m_starterpack.currentActiveTimeLeft;
                    int hour = (int) timeLeft.TotalHours;
                    int minute = timeLeft.Minutes;
                    int second = timeLeft.Seconds;
                    // Unlike the bonus tile, all three values are passed to every key and the key
                    // decides which ones to show. For example, 1 h 30 min gives TIME_H_M, 5 min 9
                    // s gives TIME_M_S, and 9 s gives TIME_S.
                    var time = hour >= 1 ? "TIME_H_M" : minute >= 1 ? "TIME_M_S" : "TIME_S";
                    return Localization.Localize( time, "hour", hour, "min", minute, "sec", second );
                } );
            }
        }

        public string price
        {
            // A new Real PriceDef is passed on each evaluation, so the Real branch of
            // GetLocalizedPrice runs for the current item's key, including its ticket-price
            // parsing.
            get { return Atom.Of( ref m_priceMem, () => m_priceHelper.GetLocalizedPrice( m_starterpack.currentItem.key, PriceDef.NewReal() ) ); }
        }

        public bool visible
        {
            get
            {
                return Atom.Of( ref m_visibleMem, () =>
                {
                    if (!m_starterpack.isCurrentActive)
                        return false;

                    var item = m_starterpack.currentItem;
                    // Only the first award of each type is checked.
                    var knifeAward = item.awards.FirstOrDefault( o => o.type == Assets.game.model.shared.award.AwardType.Knife );
                    var boxAward = item.awards.FirstOrDefault( o => o.type == Assets.game.model.shared.award.AwardType.Box );
                    var hero = item.awards.FirstOrDefault( o => o.type == Assets.game.model.shared.award.AwardType.Character );

                    // An award type the pack lacks counts as owned, so it never keeps the tile
                    // visible on its own.
                    var hasKnife = knifeAward != null ? m_account.HasKnife( knifeAward.awardKey ) : true;
                    var hasBox = boxAward != null ? m_account.HasBox( boxAward.awardKey ) : true;
                    var hasHero = hero != null ? m_account.HasCharacter( hero.awardKey ) : true;

                    // The tile shows while any awarded knife, box or character is still missing. A
                    // pack with an owned knife and an unowned box stays visible, and a pack whose
                    // awards are all owned is hidden.
                    return ! ( hasKnife && hasBox && hasHero );
                } );
            }
        }

        public void Buy()
        {
            m_router.OpenStarterpack();
        }
    }
}
