/*
 * Two unlock modes; IsAutoUnlock is true only for Auto.
 */
namespace Assets.game
{
	public enum MissionMapUnlockMode
	{
		Auto,
		Manual
	}
}
