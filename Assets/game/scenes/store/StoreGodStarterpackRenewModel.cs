/*
 * DEV store button labelled "toggle starter" that switches the starter pack offer between hidden
 * and renewed. Its type is always DEV_Button.
 */
#region

using Assets.game.logic.starterpack;
using Assets.game.model.store;
using Assets.game.scenes.commands;
using Assets.game.views.store.items;
using DraneTro.Arch.View;
using DraneTro.Arch.View.Primitives;
using DraneTro.Async;
using DraneTro.Unity;

#endregion

namespace Assets.game.scenes.store
{
    [AttachView( "prefabs/store/DEV ActionButton Template" )]
    public class StoreGodStarterpackRenewModel : ViewModel, IActionButtonModel
    {
        private readonly Starterpack m_starterpack = Locator.Resolve<Starterpack>();
        private IAtom<ITextButton> m_actionAtom;

        public StoreGodStarterpackRenewModel(Key key)
            : base( key )
        {
        }

        public StoreActionType type { get { return StoreActionType.DEV_Button; } }
        public ITextButton action { get
        {
            return Atom.Of(ref m_actionAtom, ()=>new TextButton( Atom.Value("toggle starter"),()=>
            {
                // An active offer is hidden and an inactive one is renewed, so repeated presses
                // alternate between Hide and Renew as long as those calls change isCurrentActive.
                if (m_starterpack.isCurrentActive)
                    m_starterpack.Hide();
                else
                    m_starterpack.Renew();
            } ) );
        } }
    }
}
