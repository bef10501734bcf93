/*
 * Social connect popup. Three buttons forward to the model's back, connect and show-ad actions.
 * Each render shows at most one of the connect button, the connecting indicator or the grab
 * button, chosen by the state atom; in the None state all three are hidden.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.facebookPromo
{
    /// <summary>
    /// Social connect offer: connect, a connecting notice, then the button for the reward ad.
    /// </summary>
    public sealed class FacebookPromoView : UIAnimatedView<FacebookPromoViewModel>
    {
        public Button m_backButton;
        public Button m_connectButton;
        public GameObject m_connecting;
        public Button m_grabButton;

        protected override void Awake()
        {
            base.Awake();
            m_backButton.Click(() => model.onBack);
            m_connectButton.Click(() => model.onConnect);
            m_grabButton.Click(() => model.onShowAd);
        }

        protected override void Render()
        {
            base.Render();
            // The state is read once so that all three visibility checks use the same value.
            var state = model.state.value;
            m_connectButton.gameObject.SetActive(state == FacebookPromoViewModel.ConnectState.Connect);
            m_connecting.SetActive(state == FacebookPromoViewModel.ConnectState.Connecting);
            m_grabButton.gameObject.SetActive(state == FacebookPromoViewModel.ConnectState.Grab);
        }
    }
}
