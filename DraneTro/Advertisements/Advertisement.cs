/*
 * Wraps the ASDK ad calls. Banner calls pass straight through. A rewarded video becomes a Future
 * that succeeds when the callback reports "success" and otherwise fails with an
 * OperationCanceledException carrying the result string.
 */
using System;
using DraneTro.Async;
using UE;

namespace DraneTro.Advertisements
{
	public static class Advertisement
	{
		/// <summary>
		/// ShowAd shows the same rewarded video as ShowRewarded.
		/// </summary>
		public static Future ShowAd(string placement) => ShowRewarded(placement);

		public static Future ShowRewarded(string placement)
		{
			var completer = new Completer();
			ASDK.instance.showRewardVideo(placement, result =>
			{
				if (result == "success")
					completer.Complete();
				else
					completer.CompleteException(new OperationCanceledException(result));
			});
			return completer.future;
		}

		public static bool IsBannerReady(string placement) => ASDK.instance.isBannerReady(placement);

		public static void ShowBanner(string placement) => ASDK.instance.showBanner(placement);

		public static void HideBanner() => ASDK.instance.hideBanner();
	}
}
