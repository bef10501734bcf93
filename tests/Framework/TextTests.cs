/*
 * Checks localized text. Keys are looked up through three entry points with name/value placeholder
 * pairs, and a missing key falls back to itself. UI labels fill in when enabled, and quest
 * settings build their text from a stored key and arguments.
 */
using DraneTro.Localization;
using DraneTro.Quests;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Framework {
    public class TextTests : TestBase {
        [Fact]
        public void TextsComeFromTheLocaleTableWithPlaceholders() {
            Assert.Equal("Level 3", Localization.Localize("GAMERESULT_LEVEL_NUM", "level", 3));
            Assert.Equal("1h 5m", StaticImport.L("TIME_H_M", "hour", 1, "min", 5));
            Assert.Equal("Coming soon", "PVP_MODE_LOCK_COMINGSOON".L());
            // An unknown key comes back unchanged.
            Assert.Equal("NO_SUCH_KEY", Localization.Localize("NO_SUCH_KEY"));
        }

        [Fact]
        public void TextMeshProFollowsLocaleChangesAndTextDoesNot() {
            var go = new GameObject("label");
            // The object stays inactive until all fields are set; enabling it then fills both
            // labels from those fields.
            go.SetActive(false);
            var text = go.AddComponent<LocalizeText>();
            text.m_text = go.AddComponent<Text>();
            text.m_key = "TIME_S";
            text.m_args = new[] { "sec", "9" };
            var tmp = go.AddComponent<LocalizeTextMeshPro>();
            tmp.m_text = go.AddComponent<TextMeshProUGUI>();
            tmp.m_key = "PRICE_FREE";
            go.SetActive(true);
            Assert.Equal("9s", text.m_text.text);
            Assert.Equal("Free", tmp.m_text.text);
            try {
                // In a locale with no entries the TextMeshPro label refreshes to the bare key,
                // while the legacy Text label keeps "9s". Restoring "en" in finally keeps later
                // tests in English.
                Localization.locale = "xx";
                Assert.Equal("PRICE_FREE", tmp.m_text.text);
                Assert.Equal("9s", text.m_text.text);
            } finally {
                Localization.locale = "en";
            }
            // Back on "en", the TextMeshPro label follows again.
            Assert.Equal("Free", tmp.m_text.text);
        }

        [Fact]
        public void QuestSettingsLoadWithTheirText() {
            var quest = ScriptableObject.CreateInstance<QuestSettings>();
            // m_args alternates placeholder name and value, as in the direct calls above.
            JsonUtility.FromJsonOverwrite("{\"m_id\":\"q1\",\"m_type\":\"Increase\",\"m_total\":{\"value\":5},\"m_localization\":{\"m_key\":\"PRICE_GOLD\",\"m_args\":[\"num\",\"5\"]}}", quest);
            Assert.Equal(RequerementType.Increase, quest.requirementType);
            Assert.Equal(5, quest.total.value);
            Assert.Equal("5 gold", quest.localization.Localize());
        }
    }
}
