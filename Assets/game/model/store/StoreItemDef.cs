/*
 * A ticket store product: its key and its amount.
 */
using System;

namespace Assets.game.model.store
{
	[Serializable]
	public class StoreItemDef
	{
		public string key;
		public int amount;
	}
}
