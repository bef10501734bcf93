/*
 * Rarity tiers of an item, declared from Common to Epic.
 */
namespace Assets.game.model.item
{
	public enum ItemRarity
	{
		Common,
		Rare,
		Epic
	}
}
