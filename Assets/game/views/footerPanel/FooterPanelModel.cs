/*
 * Carries the footer panel's state and click routing. The view calls one of the five On...Click
 * methods, and each passes through TryInvoke to the matching callback. Three atoms supply the
 * new-sets label, the spin-count label and the new-bonus flag. Callbacks and atoms are assigned
 * through public setters after construction.
 */
using System;
using DraneTro;
using DraneTro.Async;
namespace Assets.game.views.footerPanel
{
    public class FooterPanelModel : IFooterPaneModel
    {
        public Action onCollectionClick { get; set; }
        public Action onRouletteClick { get; set; }
        public Action onShopClick { get; set; }
        public Action onSetsClick { get; set; }
        public Action onPlayClick { get; set; }
        public IAtom<string> newSets { get; set; }
        public IAtom<string> canSpin { get; set; }
        public IAtom<bool> newBonus {get;set;}
        public void OnRouletteClick()
        {
            onRouletteClick.TryInvoke();
        }
        public void OnCollectionClick()
        {
            onCollectionClick.TryInvoke();
        }
        public void OnShopClick()
        {
            onShopClick.TryInvoke();
        }
        public void OnSetsClick()
        {
            onSetsClick.TryInvoke();
        }
        public void OnPlayClick()
        {
            onPlayClick.TryInvoke();
        }
    }
}
