/*
 * The kinds of award; knife, character, box and level ones carry a key.
 */
namespace Assets.game.model.shared.award
{
	public enum AwardType
	{
		Gold,
		Ticket,
		Energy,
		Knife,
		Character,
		Box,
		Level
	}
}
