namespace Assets.game.model.levels
{
	/// <summary>
	/// The bot character's prefab and the nicknames bots take in turn.
	/// </summary>
	[System.Serializable]
	public class BotConfiguration
	{
		public string Prefab;
		public string[] Names;
	}
}
