/*
 * A placement's ad settings: the array of its actions.
 */
using System;

namespace Assets.game.model.ads
{
	[Serializable]
	public class AdsItemDef
	{
		public AdsActionDef[] actions;
	}
}
