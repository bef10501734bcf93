/*
 * Asset listing the awards tied to the connect promotion.
 */
using Assets.game.model.shared.award;
using UnityEngine;

namespace Assets.game.model.facebookPromo
{
	public class FacebookPromoDef : ScriptableObject
	{
		public AwardDef[] connectAwards;
	}
}
