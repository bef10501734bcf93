/*
 * A serializable record of one ad action's settings, held as text, integer and float fields.
 */
using System;

namespace Assets.game.model.ads
{
	[Serializable]
	public class AdsActionDef
	{
		public string type;
		public string name;
		public string variable;
		public string comp;
		public int value;
		public string afterUse;
		public string serializeAs;
		public int countPerInterval;
		public float percent;
	}
}
