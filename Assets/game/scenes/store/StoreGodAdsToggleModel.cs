/*
 * DEV store button labelled "toggle ads" that flips the account's ad-disabled state. A press
 * enables ads when they are disabled and disables them otherwise, then asks the Ads service to try
 * hiding the banner.
 */
#region

using Assets.game.logic.account;
using Assets.game.logic.ads;
using Assets.game.model.store;
using Assets.game.views.store.items;
using DraneTro.Arch.View;
using DraneTro.Arch.View.Primitives;
using DraneTro.Async;
using DraneTro.Unity;

#endregion

namespace Assets.game.scenes.store
{
    [AttachView( "prefabs/store/DEV ActionButton Template" )]
    public class StoreGodAdsToggleModel : ViewModel, IActionButtonModel
    {
        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private IAtom<ITextButton> m_actionMem;

        public StoreGodAdsToggleModel(Key key)
            : base( key )
        {
        }

        public StoreActionType type { get { return StoreActionType.DEV_Button; } }

        public ITextButton action
        {
            get
            {
                return Atom.Of( ref m_actionMem, ()=>new TextButton( Atom.Value("toggle ads"),()=>
                {
                    if ((bool) m_account.adsDisabled.value)
                        m_account.EnableAds();
                    else
                        m_account.DisableAds();

                    // Ads is resolved from Locator at press time rather than held in a field, and
                    // this hide attempt runs after either branch.
                    Locator.Resolve<Ads>().TryHideBanner();
                } ) );
            }
        }
    }
}
