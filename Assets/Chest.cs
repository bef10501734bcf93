/// <summary>
/// The two kinds of chest that a level's chest reports carry.
/// </summary>
public static class Chest
{
	public enum Kind
	{
		Wooden,
		Golden
	}
}
