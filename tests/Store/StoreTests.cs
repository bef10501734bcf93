using Assets.game.logic.facebook;
using Facebook.Unity;
using Xunit;

namespace Tests.Store {
    public class StoreTests : TestBase {
        [Fact]
        public void FacebookConnectsAndFallsBackWhenLoginFails() {
            var facebook = new FacebookLogic();
            Frames(1);
            Assert.Equal(FacebookLogic.State.NotConnected, facebook.ConnectState);
            facebook.Connect();
            Assert.Equal(FacebookLogic.State.Connecting, facebook.ConnectState);
            Frames(1);
            Assert.Equal(FacebookLogic.State.Connected, facebook.ConnectState);

            FB.LogOut();
            FB.loginSucceeds = false;
            facebook.Connect();
            Frames(1);
            Assert.Equal(FacebookLogic.State.NotConnected, facebook.ConnectState);
        }
    }
}
