/*
 * A price: its kind and amount; NewReal leaves the amount at zero.
 */
using System;

namespace Assets.game.model.shared.price
{
	[Serializable]
	public class PriceDef
	{
		public PriceType type;
		public int amount;

		public static PriceDef NewReal() => new PriceDef { type = PriceType.Real };
	}
}
