/*
 * Declares the callback-based Facebook operations that FacebookLogic uses. It provides one
 * implementation over the Facebook Unity SDK and an in-memory dummy. FacebookApiFactory chooses
 * between them through useDummy, whose getter returns false, so Create returns FacebookApi.
 */
using System;
using DraneTro.Async;
using Facebook.Unity;
using UnityEngine;

namespace Assets.game.logic.facebook {
	public interface IFacebookApi {
		void Initialize(Action callback);
		void CheckConnected(Action<bool> callback);
		void Connect(Action onConnected, Action onFailedToConnect);
	}

	public static class FacebookApiFactory {
		private static bool useDummy {
			get {
				return false;
			}
			set {
			}
		}

		public static IFacebookApi Create() {
			return useDummy ? new DummyFacebookApi() : (IFacebookApi) new FacebookApi();
		}
	}
	
	public class FacebookApi : IFacebookApi {
		public void Initialize(Action callback) {
			if(!FB.IsInitialized) {
				// If initialization fails, the error is logged and callback never runs, so the
				// caller gets no signal.
				FB.Init(() => {
					if(FB.IsInitialized) {
						FB.ActivateApp();
						callback();
					} else {
						Debug.LogError("Failed to Initialize the Facebook SDK");
					}
				}, isGameShown => {}, null);
			} else {
				FB.ActivateApp();
				callback();
			}
		}

		public void CheckConnected(Action<bool> callback) {
			callback(FB.IsLoggedIn);
		}

		public void Connect(Action onConnected, Action onFailedToConnect) {
			if(FB.IsLoggedIn) {
				onConnected();
			} else {
				// Success is judged by FB.IsLoggedIn after the dialog, not by the result object.
				// Whether email permission was granted is only logged.
				FB.LogInWithReadPermissions(new[] {"email"}, result => {
					if(FB.IsLoggedIn) {
						var canReadEmail = AccessToken.CurrentAccessToken.Permissions.Contains("email");
						var userId = AccessToken.CurrentAccessToken.UserId;
						Debug.Log($"FB loggedIn:canReadEmail={canReadEmail}, userId={userId}");
						onConnected();
					} else {
						onFailedToConnect();
					}
				});
			}
		}
	}

	public class DummyFacebookApi : IFacebookApi {
		bool _connected;
		
		public void Initialize(Action callback) => callback();
		public void CheckConnected(Action<bool> callback) => callback(_connected);

		public void Connect(Action onConnected, Action onFailedToConnect) {
			// The dummy marks itself connected at once but reports success one second later, and
			// it never reports failure.
			_connected = true;
			Timer.Delayed(1f, onConnected);
		}
	}
}
