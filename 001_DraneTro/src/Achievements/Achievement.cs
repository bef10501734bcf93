namespace DraneTro.Achievements
{
	/// <summary>
	/// Signature for handlers notified with the achievement whose state changed.
	/// </summary>
	public delegate void AchievementChanged(Achievement achievement);
}
