/*
 * Turns an award type into its lowercase name, e.g. Gold gives "gold".
 */
namespace Assets.game.model.shared.award
{
	public static class AwardTypeExtension
	{
		public static string GetAwardTypeKey(this AwardType type) => type.ToString().ToLowerInvariant();
	}
}
