/*
 * Stores one quest's configuration as a Unity asset that is edited in the Inspector and read by
 * other code through getters only.
 */
using UnityEngine;
using DraneTro.Localization;

namespace DraneTro.Quests
{
    /// <summary>
    /// Adds a menu entry so quest assets can be created from the editor.
    /// </summary>
    [CreateAssetMenu(fileName = "Quest", menuName = "DraneTro/Quests/Quest")]
    public class QuestSettings : ScriptableObject
    {

        [SerializeField] private string m_id;
        [SerializeField] private RequerementType m_type;


        [NotNull] [SerializeField] private QuestSettings[] m_requiredQuests;

        [SerializeField] private string m_valueProperty;
        [SerializeField] private QuestVariableSettings m_total;

        /// <summary>
        /// A fresh asset starts with empty tag and filter arrays, not null.
        /// </summary>
        [SerializeField] private string[] m_tags = new string[0];
        [SerializeField] private string[] m_filters = new string[0];

        [SerializeField] private LocalizationEntry m_localization;



        public string ID => m_id;

        public RequerementType requirementType => m_type;

        public QuestSettings[] requiredQuests => m_requiredQuests;

        public string valueProperty => m_valueProperty;

        public QuestVariableSettings total => m_total;

        /// <summary>
        /// This returns the stored array itself, so writes into it change the asset.
        /// </summary>
        public string[] tags => m_tags;

        public string[] filters => m_filters;

        public LocalizationEntry localization => m_localization;
    }
}
