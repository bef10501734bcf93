namespace DraneTro.Achievements
{
	using DraneTro.Storage;

	/// <summary>
	/// Signature for handlers notified with the achievement whose state changed.
	/// </summary>
	public delegate void AchievementChanged(Achievement achievement);

	/// <summary>
	/// Keeps its value, the steps reported with the last change and whether it is revealed in the
	/// storage, under its id. A hidden one starts unrevealed and counts nothing until revealed.
	/// </summary>
	public class Achievement
	{
		public event AchievementChanged achievementChanged;

		public Achievement(AchievementSettings settings, IStorage storage)
		{
			this.settings = settings;
			m_storage = storage;
			m_key = "achievement." + settings.id + ".";
		}

		public AchievementSettings settings { get; private set; }

		public int value => m_storage.GetInt(m_key + "value");

		public int currentSteps => m_storage.GetInt(m_key + "steps");

		public bool revealed => m_storage.GetInt(m_key + "revealed", settings.hidden ? 0 : 1) == 1;

		public bool unlocked => value >= settings.total;

		public void Increment(int added)
		{
			if (revealed) Changed(value + added);
		}

		public void Reveal(int initialValue)
		{
			m_storage.SetInt(m_key + "revealed", 1);
			Changed(initialValue);
		}

		public void Reset()
		{
			m_storage.DeleteKey(m_key + "revealed");
			Changed(0);
		}

		private void Changed(int newValue)
		{
			m_storage.SetInt(m_key + "value", newValue);
			if (achievementChanged != null) achievementChanged(this);
			m_storage.SetInt(m_key + "steps", value);
		}

		private readonly IStorage m_storage;
		private readonly string m_key;
	}
}
