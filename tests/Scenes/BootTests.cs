/*
 * Boots to the preloader's auth choice and checks that signing in and playing as a guest both
 * leave the preloader, with the Facebook state that matches the choice.
 */
using Assets.game.logic.facebook;
using Assets.game.views.preloader;
using DraneTro.Unity;
using Xunit;

namespace Tests.Scenes {
    public class BootTests : TestBase {
        [Theory]
        [InlineData(false, FacebookLogic.State.NotConnected)]
        [InlineData(true, FacebookLogic.State.Connected)]
        public void BootReachesTheAuthChoiceAndGoesOn(bool signIn, FacebookLogic.State state) {
            // The static BootedTest helpers are used here because this test must stop at the auth
            // choice, which BootedTest's constructor taps past.
            BootedTest.Boot();
            var preloader = BootedTest.View<PreloaderView>();
            Assert.True(preloader.m_authRoot.activeSelf);

            BootedTest.Tap(signIn ? preloader.m_authButton : preloader.m_playButton);
            Frames(2);
            Assert.Null(BootedTest.View<PreloaderView>());
            Assert.Equal(state, Locator.Resolve<FacebookLogic>().ConnectState);
        }
    }
}
