using System;
using System.Linq;
using Assets.game.logic.account;
using Assets.game.model.quests;
using Assets.game.model.shared.award;
using DraneTro.Quests;
using DraneTro.Storage;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game.logic.quests {
	/// <summary>
	/// Quests run in order: the current one is the first whose value is below its total. The
	/// value is the account count named by valueProperty; for an Increase quest, its growth
	/// since the quest became current.
	/// </summary>
	public class Quests : ScriptableObject {
		[SerializeField] Quest[] m_quests;

		readonly IStorage m_storage = Locator.Resolve<IStorage>();
		readonly IAccount m_account = Locator.Resolve<IAccount>();

		public Quest currentQuest => m_quests.ElementAtOrDefault(currentIndex);
		public int currentQuestNum => currentIndex + 1;
		public int totalQuestsNum => m_quests.Length;
		public int currentQuestValue => Value(currentQuest);
		public int currentQuestTotal => currentQuest.settings.total.value;

		public bool IsQuestExtraAward(AwardDef award, out string questNum) {
			var index = Array.FindIndex(m_quests, o => o.extraAwards.Contains(award));
			questNum = (index + 1).ToString();
			return index >= 0;
		}

		int currentIndex {
			get {
				var index = 0;
				while(index < m_quests.Length && Value(m_quests[index]) >= m_quests[index].settings.total.value) index++;
				return index;
			}
		}

		int Value(Quest quest) {
			var value = Property(quest.settings.valueProperty);
			if(quest.settings.requirementType == RequerementType.Reach) return value;
			var start = "quest.start." + quest.settings.ID;
			if(!m_storage.HasKey(start)) m_storage.SetInt(start, value);
			return value - m_storage.GetInt(start);
		}

		int Property(string name) {
			switch(name) {
				case "levels": return m_account.levels.value.Length;
				case "knives": return m_account.knives.value.Length;
				case "sets": return m_account.grabbedSets.value.Length;
				default: throw new ArgumentOutOfRangeException(nameof(name), name);
			}
		}
	}
}
