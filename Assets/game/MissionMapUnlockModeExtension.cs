/*
 * Tests the mode without comparing enum values; Manual gives false.
 */
namespace Assets.game
{
	public static class MissionMapUnlockModeExtension
	{
		public static bool IsAutoUnlock(this MissionMapUnlockMode mode) => mode == MissionMapUnlockMode.Auto;
	}
}
