/*
 * How an item is paid for, or None when it is not paid for.
 */
namespace Assets.game.model.shared.price
{
	public enum PriceType
	{
		None,
		Real,
		Ads,
		Gold,
		Ticket,
		FacebookConnect
	}
}
