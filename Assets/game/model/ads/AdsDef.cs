/*
 * Asset holding the ad settings per placement: game and relive rewards, roulette, interstitial,
 * banner, collection and daily bonus.
 */
using UnityEngine;

namespace Assets.game.model.ads
{
	public class AdsDef : ScriptableObject
	{
		public AdsItemDef gameRewarded;
		public AdsItemDef gameReliveRewarded;
		public AdsItemDef rouletteRewarded;
		public AdsItemDef gameInterstitial;
		public AdsItemDef banner;
		public AdsItemDef collectionRewarded;
		public AdsItemDef dailybonusRewarded;
	}
}
