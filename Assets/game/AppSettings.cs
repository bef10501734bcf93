/*
 * An asset of tuning values; LogicServices loads it from data/settings, and AdsTimeBonus reads its
 * minutes.
 */
using Assets.game.model.shared.award;
using UnityEngine;

namespace Assets.game
{
	public class AppSettings : ScriptableObject
	{
		public MissionMapUnlockMode missionMapUnlockMode;
		public float starterpackHours;
		public float adsTimeBonusMinutes;
		public AwardDef adsTimeBonusAward;
		public AwardDef[] weekBonus;
	}
}
