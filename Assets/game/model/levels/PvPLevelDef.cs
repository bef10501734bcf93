/*
 * Holds inspector-editable PvP settings for one level: its name, a 0–1 probability slider,
 * play-count bounds, a bot-only flag and an on/off switch.
 */
using UnityEngine;

namespace Assets.game.model.levels
{
	[System.Serializable]
	public class PvPLevelDef
	{
		public string Level;
		
		[Range(0f, 1f)]
		public float Probability;
		
		[Tooltip("How match player should go to pvp mode before level can be applyed")]
		public int MinPlayedTimes;
		
		[Tooltip("How match player should go to pvp mode before level is locked")]
		public int MaxPlayerTimes;
		
		[Tooltip("Player vs bot only")]	
		public bool IsBotOnlyLevel;
		
		/// <summary>
		/// New entries start enabled.
		/// </summary>
		public bool Enabled = true;
	}
}
