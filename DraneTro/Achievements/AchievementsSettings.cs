/*
 * Unity asset that lists the settings of each achievement and is created from the asset menu; the
 * serialized list starts empty instead of null.
 */
namespace DraneTro.Achievements {
    using UnityEngine;

    [CreateAssetMenu(fileName = "AchievementsSettings", menuName = "DraneTro/Achievements/Achievements Settings")]
    public sealed class AchievementsSettings : ScriptableObject {

        public AchievementSettings[] achievements => m_achievements;

        [SerializeField]
        [NotNull]
        private AchievementSettings[] m_achievements = new AchievementSettings[0];
    }
}
