/*
 * Holds the chapters, each an ordered array of levels, and moves through them: finding a level by
 * key across all chapters, its chapter, the next level in it, or a neighbouring chapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game.model.levels;
using UnityEngine;

namespace Assets.game.logic.levelsRepo {
	public class LevelsRepo : ScriptableObject {
		[SerializeField] ChapterDef[] m_chapters;

		public IEnumerable<ChapterDef> GetChapters() => m_chapters;

		public ChapterDef GetChapter(LevelDef level) => m_chapters.FirstOrDefault(c => IndexOf(c, level.key) >= 0);

		public LevelDef GetLevel(string key) => m_chapters.SelectMany(c => c.levels).FirstOrDefault(l => l.key == key);

		public LevelDef GetNextLevelInChapter(LevelDef level) {
			var chapter = GetChapter(level);
			// Example: the last of three levels sits at index 2, so 3 is past the end and null is
			// returned.
			var index = IndexOf(chapter, level.key) + 1;
			return index < chapter.levels.Length ? chapter.levels[index] : null;
		}

		public ChapterDef GetNextChapter(ChapterDef chapter) {
			var index = Array.IndexOf(m_chapters, chapter) + 1;
			return index < m_chapters.Length ? m_chapters[index] : null;
		}

		public ChapterDef GetPrevChapter(ChapterDef chapter) {
			var index = Array.IndexOf(m_chapters, chapter);
			// The first chapter (index 0) and a chapter not in the list (index -1) both give null.
			return index > 0 ? m_chapters[index - 1] : null;
		}

		static int IndexOf(ChapterDef chapter, string levelKey) => Array.FindIndex(chapter.levels, l => l.key == levelKey);
	}
}
