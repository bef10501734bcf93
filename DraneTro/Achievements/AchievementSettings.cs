namespace DraneTro.Achievements {
    using UnityEngine;

    /// <summary>
    /// One achievement: unlocked once the value of its property reaches total. When unlocked it
    /// reveals next and the revealed ones.
    /// </summary>
    [CreateAssetMenu(fileName = "Achievement", menuName = "DraneTro/Achievements/Achievement")]
    public sealed class AchievementSettings : ScriptableObject {

        public string id => m_id;

        public string property => m_property;

        public string[] tags => m_tags;

        public bool hidden => m_hidden;

        public int total => m_total;

        public AchievementSettings next => m_next;

        public AchievementSettings[] revealed => m_revealed;

        [SerializeField] private string m_id;
        [SerializeField] private string m_property;
        [SerializeField] private string[] m_tags = new string[0];
        [SerializeField] private bool m_hidden;
        [SerializeField] private int m_total = 1;
        [SerializeField] private AchievementSettings m_next;
        [SerializeField] [NotNull] private AchievementSettings[] m_revealed = new AchievementSettings[0];
    }
}
