using System.Linq;
using Assets.game.logic.account;
using Assets.game.logic.levelsRepo;
using Assets.game.model.levels;
using DraneTro.Unity;

namespace Assets.game.logic.tutorialChapter {
	/// <summary>
	/// The first chapter of the levels; a level counts as completed once it has a saved record.
	/// </summary>
	public class TutorialChapterLogic {
		readonly IAccount m_account = Locator.Resolve<IAccount>();
		readonly LevelDef[] m_levels = Locator.Resolve<LevelsRepo>().GetChapters().First().levels;

		public int totalLevels => m_levels.Length;
		public int completedLevels => m_levels.Count(o => m_account.GetDataForLevel(o.key) != null);
		public bool isCompleted => completedLevels == totalLevels;
	}
}
