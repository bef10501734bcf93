namespace DraneTro.Achievements {
    using DraneTro.Async;
    using DraneTro.Logging;
    using DraneTro.Storage;
    using System;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Builds one Achievement per settings entry and re-checks reveal state whenever one reports a
    /// change.
    /// </summary>
    public sealed class AchievementManager {

        public event AchievementChanged achievementIncremented;

        public Future Initialize(AchievementsSettings settings, IStorage storage)
            => Future.Run(() => {
                if(settings == null) throw new ArgumentNullException("settings");

                // Rebuilding replaces the array. Handlers on earlier Achievement objects stay
                // attached to those objects.
                m_achievements = new Achievement[settings.achievements.Length];
                for(int i = 0; i < settings.achievements.Length; i++) {
                    var achievement = new Achievement(settings.achievements[i], storage);
                    m_achievements[i] = achievement;
                    achievement.achievementChanged += CheckAchievement;
                }

                m_log.DebugFormat("Initialized");
            });


        public Achievement[] achievements => m_achievements;

        public Achievement GetAchievement(string achievementID) {
            // IDs match without regard to case. The first match wins when IDs repeat.
            if(!TryGetAchievementIndex(achievementID, out int index)) {
                m_log.WarnFormat("Achievement {0} not exists", achievementID);
                return null;
            }

            return m_achievements[index];
        }

        public void IncrementProperty(string propertyID, int added) {
            var revealed = m_achievements.Select(a => a.revealed).ToArray();
            for(int i = 0; i < m_achievements.Length; i++) {
                // Property IDs match with case, unlike achievement IDs. Every achievement sharing
                // the property and revealed before this call is incremented.
                if(revealed[i] && m_achievements[i].settings.property.Equals(propertyID)) {
                    m_achievements[i].Increment(added);
                }
            }
        }

        public void ResetAchievements(string tag) {
            for(int i = 0; i < m_achievements.Length; i++) {
                if(m_achievements[i].settings.tags.Contains(tag)) {
                    m_achievements[i].Reset();
                }
            }
        }

        /**
        <summary>
            Reset all achievements whose tags contain any of the passed tags
        </summary>
        <param name="tags">Tags for reset verification</param>
              */
        public void ResetAchievements(params string[] tags) {
            for(int i = 0; i < tags.Length; i++) {
                ResetAchievements(tags[i]);
            }
        }

        public void CheckAchevements() {
            for(int i = 0; i < m_achievements.Length; i++) {
                CheckAchievement(m_achievements[i]);
            }
        }

        /**
        <summary>
            Verify the state of the achievement. If the achievement is unlocked or have a increment, try verify the achievements that reveal each other
        </summary>
        <param name="achievement">Achievement to be verified</param>
         */
        public void CheckAchievement(Achievement achievement) {
            // A hidden achievement stays unrevealed here until another one reveals it.
            if(!achievement.revealed) {
                if(achievement.settings.hidden) return;
                achievement.Reveal(0);
            }
            // Fires when value is ahead of currentSteps.
            if(achievement.value > achievement.currentSteps) {
                if(achievementIncremented != null) achievementIncremented(achievement);
            }

            if(achievement.unlocked) {
                // The "next" achievement is revealed starting at this one's value, so chained
                // tiers carry progress over. Other linked ones start at 0.
                if(achievement.settings.next) CheckRevealed(achievement, achievement.settings.next, achievement.value);
                CheckRevealed(achievement, achievement.settings.revealed, 0);
            }
        }

        /**
        <summary>
            Verify the state of a list of achievements revealed by other
        </summary>
        <param name="sender">Achievement that call the verification</param>
        <param name="achsSettings">List of settings of the achievements to verify</param>
         */
        private void CheckRevealed(Achievement sender, AchievementSettings[] achsSettings, int initialValue) {
            for(int i = 0; i < achsSettings.Length; i++) {
                CheckRevealed(sender, achsSettings[i], initialValue);
            }
        }

        /**
        <summary>
            Verify the state of a achievement that is revealed by other
        </summary>
        <param name="sender">Achievement that call the verification</param>
        <param name="achSettings">Settings of the achievement to verify</param>
         */
        private void CheckRevealed(Achievement sender, AchievementSettings achSettings, int initialValue) {
            Achievement achievement = GetAchievement(achSettings.id);
            // GetAchievement returns null for an unknown ID, so every linked ID must exist in the
            // settings.
            if(!achievement.revealed) {
                achievement.Reveal(initialValue);
            }
        }

        private bool TryGetAchievementIndex(string achievementID, out int index) {
            for(int i = 0; i < m_achievements.Length; i++) {
                if(m_achievements[i].settings.id.Equals(achievementID, StringComparison.OrdinalIgnoreCase)) {
                    index = i;
                    return true;
                }
            }

            index = -1;
            return false;
        }

        private Achievement[] m_achievements = new Achievement[0];

        private static ILog m_log = LogManager.GetLogger(typeof(AchievementManager));
    }
}
