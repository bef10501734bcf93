/*
 * A quest: its settings and the extra awards tied to it.
 */
using System;
using Assets.game.model.shared.award;
using DraneTro.Quests;

namespace Assets.game.model.quests
{
	[Serializable]
	public class Quest
	{
		public QuestSettings settings;
		public AwardDef[] extraAwards;
	}
}
