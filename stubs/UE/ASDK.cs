// Stand-in for the publisher's ad and billing SDK: shows no ad and sells nothing; tests set its answers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UE {
    public class ASDK {
        public static readonly ASDK instance = new ASDK();

        // Names answered true: removeGameContent and isIt keys, "noAd", "showMoreGames".
        public static readonly HashSet<string> on = new HashSet<string>();
        public static bool paid;
        // What Pay reports when the buy is not paid, e.g. another product delivered late.
        public static string answer;
        public static string price;
        public static string adResult = "success";

        internal static void Reset() {
            on.Clear();
            paid = false;
            answer = null;
            price = null;
            adResult = "success";
            instance.bannerShown = false;
        }

        public bool bannerShown { get; private set; }

        public bool removeGameContent(string key) => on.Contains(key);
        public bool isIt(string key) => on.Contains(key);
        public bool check_isNoAd() => on.Contains("noAd");
        public bool check_isShowMoreGames() => on.Contains("showMoreGames");
        public string GetRealPrice(string itemKey) => price;

        public void Pay(string productAlias, Action<string> onResult) {
            Log("Pay", productAlias);
            Host.Post(() => onResult(paid ? productAlias : answer));
        }

        public void showRewardVideo(string placement, Action<string> onResult) {
            Log("showRewardVideo", placement);
            Host.Post(() => onResult(adResult));
        }

        public void exitGame(string from) {
            Log("exitGame", from);
            Application.Quit();
        }

        public bool isBannerReady(string placement) => true;
        public void showBanner(string placement) => bannerShown = true;
        public void hideBanner() => bannerShown = false;
        public void showInsert(string placement) => Log("showInsert", placement);
        public void checkPay() => Log("checkPay", "");
        public void onEvent(string name) => Log("onEvent", name);
        public void getMoreGames(string from) => Log("getMoreGames", from);

        static void Log(string call, string arg) => Debug.Log("ASDK." + call + " " + arg);
    }
}
