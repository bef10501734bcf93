/*
 * An item definition that ItemRepo finds by key, with its icon, rarity and price.
 */
using System;
using Assets.game.model.shared.price;

namespace Assets.game.model.item
{
	[Serializable]
	public class ItemDef
	{
		public string key;
		public string icon;
		public ItemRarity rarity;
		public PriceDef price;
		public bool visibleInCollection;
	}
}
