/*
 * Serializable settings holding one integer value.
 */
using System;

namespace DraneTro.Quests {
    [Serializable]
    public class QuestVariableSettings {
        public int value;
    }
}
