/*
 * Tracks the Facebook connection state. After SDK initialization, and after every connect attempt
 * whether it succeeds or fails, the state is re-read from the API's login check, not from which
 * callback fired.
 */
using DraneTro.Async;

namespace Assets.game.logic.facebook {
	public class FacebookLogic {
		public enum State {
			NotConnected,
			Connecting,
			Connected
		}

		public State ConnectState => _connectState.value;

		readonly IMutableAtom<State> _connectState;
		readonly IFacebookApi _api;
		
		public FacebookLogic() {
			_connectState = Atom.Value(State.NotConnected);
			_api = FacebookApiFactory.Create();
			_api.Initialize(Check);
		}

		public void Connect() {
			_connectState.value = State.Connecting;
			_api.Connect(Check, Check);
		}

		void Check() {
			_api.CheckConnected(connected => {
				_connectState.value = connected ? State.Connected : State.NotConnected;
			});
		}
	}
}
