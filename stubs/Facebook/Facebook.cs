// Stand-in for the Facebook SDK (Facebook.Unity): no network; Init succeeds and a login succeeds as a
// local user with the permissions asked for, each on a later frame. Tests may set loginSucceeds.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult {
        string Error { get; }
    }

    public interface ILoginResult : IResult {
        AccessToken AccessToken { get; }
    }

    public class AccessToken {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public ICollection<string> Permissions { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB {
        public static bool loginSucceeds = true;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>
        /// onHideUnity and authResponse are ignored here; the Facebook SDK calls onHideUnity when
        /// the game is hidden or shown for its UI.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null) =>
            Host.Post(() => {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });

        public static void ActivateApp() => Debug.Log("FB.ActivateApp");

        /// <summary>
        /// Shows no login dialog, unlike the SDK; a failed login keeps the previous token.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) =>
            Host.Post(() => {
                if (loginSucceeds)
                    AccessToken.CurrentAccessToken = new AccessToken { Permissions = new List<string>(permissions), UserId = "local" };
                callback?.Invoke(new LoginResult { Error = loginSucceeds ? null : "Login failed", AccessToken = AccessToken.CurrentAccessToken });
            });

        public static void LogOut() => AccessToken.CurrentAccessToken = null;

        internal static void Reset() {
            IsInitialized = false;
            loginSucceeds = true;
            LogOut();
        }

        class LoginResult : ILoginResult {
            public string Error { get; set; }
            public AccessToken AccessToken { get; set; }
        }
    }
}
