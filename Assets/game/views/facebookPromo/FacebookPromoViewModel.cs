/*
 * Promo view model holding a key, an observable connect state and three actions, all fixed at
 * construction.
 */
using System;
using DraneTro.Arch.View;
using DraneTro.Async;

namespace Assets.game.views.facebookPromo
{
    /// <summary>
    /// None hides the offer; Grab offers the reward ad.
    /// </summary>
    public class FacebookPromoViewModel : ViewModel
    {
        /// <summary>
        /// Connect shows the connect button and Connecting shows the waiting indicator in the promo
        /// view.
        /// </summary>
        public enum ConnectState
        {
            None,
            Connect,
            Connecting,
            Grab
        }

        public IAtom<ConnectState> state { get; }
        public Action onBack { get; }
        public Action onConnect { get; }
        public Action onShowAd { get; }

        /// <summary>
        /// The key goes to the ViewModel base; the other arguments are stored as given.
        /// </summary>
        public FacebookPromoViewModel(Key key, IAtom<ConnectState> state, Action onBack, Action onConnect, Action onShowAd) : base(key)
        {
            this.state = state;
            this.onBack = onBack;
            this.onConnect = onConnect;
            this.onShowAd = onShowAd;
        }
    }
}
