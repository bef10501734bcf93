/*
 * DEV store button labelled "skip bonus" that calls SkipTimer on the AdsTimeBonus service. Its
 * type is always DEV_Button, and its button is created through Atom.Of on m_actionButton with a
 * fixed Atom.Value label and the press action.
 */
#region

using Assets.game.logic.adsTimeBonus;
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
    public class StoreGodBonusRenewModel : ViewModel, IActionButtonModel
    {
        private readonly AdsTimeBonus m_bonus = Locator.Resolve<AdsTimeBonus>();
        private IAtom<ITextButton> m_actionButton;

        public StoreGodBonusRenewModel(Key key)
            : base( key )
        {
        }

        public StoreActionType type {  get { return StoreActionType.DEV_Button; } }

        public ITextButton action
        {
            get
            {
                return Atom.Of(ref m_actionButton,()=>new TextButton(Atom.Value("skip bonus"), ()=>
                {
                    m_bonus.SkipTimer();
                } ));
            }
        }
    }
}
