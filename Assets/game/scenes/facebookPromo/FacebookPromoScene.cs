/*
 * Drives the Facebook promo screen. Its view model reads a connect state built from the
 * connect-Facebook tutorial step and the Facebook connection. Its buttons go back, start a
 * connection or play a rewarded video. A successful video closes the screen, grants the configured
 * connect awards, marks the tutorial step complete and then opens one award screen per award, so
 * later visits report None.
 */
using Assets.game.commands;
using Assets.game.logic.facebook;
using Assets.game.logic.tutorial;
using Assets.game.model.facebookPromo;
using Assets.game.model.shared.award;
using Assets.game.views.facebookPromo;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Unity;
using DraneTro.Localization;

namespace Assets.game.scenes.facebookPromo
{
    internal class FacebookPromoScene : SingleViewScene<FacebookPromoView, FacebookPromoViewModel>
    {
        private readonly Tutorial _tutorial = Locator.Resolve<Tutorial>();
        private readonly FacebookLogic _facebookLogic = Locator.Resolve<FacebookLogic>();
        private readonly FacebookPromoDef _facebookPromoDef = Locator.Resolve<FacebookPromoDef>();

        public FacebookPromoScene()
        {
            CreateView(Defines.UI.FacebookPromo, CreateFacebookPromo);
        }

        private FacebookPromoViewModel CreateFacebookPromo(BuildContext arg)
        {
            return new FacebookPromoViewModel(GlobalKey.Of<FacebookPromoViewModel>(), Atom.Func(GetConnectState), OnBack, OnConnect, OnShowAd);
        }

        /// <summary>
        /// A completed tutorial step takes priority: once it is done the state is None whatever the
        /// connection is, and an unmapped connection state throws.
        /// </summary>
        private FacebookPromoViewModel.ConnectState GetConnectState()
        {
            if (_tutorial.Get(Defines.Tutorial.ConnectFacebook).completed)
            {
                return FacebookPromoViewModel.ConnectState.None;
            }
            switch (_facebookLogic.ConnectState)
            {
                case FacebookLogic.State.NotConnected:
                    return FacebookPromoViewModel.ConnectState.Connect;
                case FacebookLogic.State.Connecting:
                    return FacebookPromoViewModel.ConnectState.Connecting;
                case FacebookLogic.State.Connected:
                    return FacebookPromoViewModel.ConnectState.Grab;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private void OnBack()
        {
            router.RouteBack(this);
        }

        private void OnConnect()
        {
            _facebookLogic.Connect();
        }

        private void OnShowAd()
        {
            UE.ASDK.instance.showRewardVideo("FB", OnGrabAds);
        }

        /// <summary>
        /// Only the exact, case-sensitive result "success" grants anything; a null or any other
        /// result is ignored, since the literal's Equals returns false for it.
        /// </summary>
        private void OnGrabAds(string result)
        {
            if ("success".Equals(result))
            {
                AwardDef[] awards = _facebookPromoDef.connectAwards;

                // The steps run in sequence: the screen routes back before any award is granted,
                // and the grab screens open only after every award is granted and the tutorial
                // step is completed.
                Future.Value()
                    .Then(() => router.RouteBack(this))
                    .Then(() => Future.ForEach(awards, award => new GrantAwardCommand(award).Execute()))
                    .Then(() => _tutorial.Get(Defines.Tutorial.ConnectFacebook).Complete())
                    .Then(() => Future.ForEach(awards, award => router.OpenGrab(Localization.Localize("YOUR_AWARD"), award, true)));
            }
        }
    }
}
