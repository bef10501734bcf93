/*
 * Builds quest panel text and progress from the Quests service, treating a null current quest as
 * no active quest. In that case the title and progress are empty, the description shows the
 * coming-soon text, progress reads as full and CanClose returns false.
 */
#region

using System;
using Assets.game.logic.quests;
using Assets.game.model.quests;
using Assets.game.model.shared.award;
using DraneTro.Localization;
using DraneTro.Unity;
using UnityEngine;

#endregion

namespace Assets.game.scenes.helpers
{
    #region

    #endregion

    internal class QuestHelper
    {
        private readonly Quests m_quests = Locator.Resolve<Quests>();

        public string GetQuestLocalizedTitle()
        {
            if (m_quests.currentQuest == null)
                return String.Empty;

            // The title shows the current quest's number against the total number of quests, not
            // progress within the quest.
            return Localization.Localize( "QUEST_TITLE" //
              , "current", m_quests.currentQuestNum //
              , "total", m_quests.totalQuestsNum //
            );
        }

        public string GetQuestLocalizedDescription()
        {
            if (m_quests.currentQuest == null)
                return Localization.Localize( "NEW_QUEST_COMING_SOON" );

            return m_quests.currentQuest.settings.localization.Localize();
        }

        public string GetQuestLocalizedProgress()
        {
            if (m_quests.currentQuest == null)
                return String.Empty;

            return Localization.Localize( "QUEST_PROGRESS" //
              , "current", m_quests.currentQuestValue //
              , "total", m_quests.currentQuestTotal //
            );
        }

        public float GetQuestProgress01()
        {
            if (m_quests.currentQuest == null)
                return 1;

            // The float cast avoids integer division, so a value of 3 with a total of 4 gives 0.75
            // rather than 0.
            return (float) m_quests.currentQuestValue / m_quests.currentQuestTotal;
        }

        public bool CanClose()
        {
            return m_quests.currentQuest != null;
        }
    }
}
