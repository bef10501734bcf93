/*
 * View model for the no-ads store tile; it only exposes visibility, and the tile is visible while
 * the account's adsDisabled value is false.
 */
#region

using Assets.game.logic.account;
using Assets.game.model.store;
using Assets.game.views.store.items;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Localization;
using DraneTro.Unity;

#endregion

namespace Assets.game.scenes.store
{
    [AttachView( "prefabs/store/NoAds Template" )]
    public class StoreNoAdsModel : ViewModel, IStoreNoAdsModel
    {
        private readonly IAccount m_account = Locator.Resolve<IAccount>();

        public StoreNoAdsModel(Key key)
            : base( key )
        {
        }

        public bool visible { get { return !(bool) m_account.adsDisabled.value; } }
    }
}
