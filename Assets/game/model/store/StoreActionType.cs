/*
 * Store action kinds; DEV_Button is the only one declared.
 */
namespace Assets.game.model.store
{
	public enum StoreActionType
	{
		DEV_Button
	}
}
