/*
 * Tests AchievementManager on achievement assets written to disk for each test: Load writes them
 * under the test's data path, points Resources at that folder only while Initialize runs, and uses
 * PlayerPrefs for storage. The cases check that unlocking an achievement reveals a hidden next
 * tier already carrying the property's current value, that lookups ignore case, and that a tag
 * reset hides and zeroes tagged achievements.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DraneTro.Achievements;
using DraneTro.Storage;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
    public class AchievementTests : TestBase {
        /// <summary>
        /// Writes the achievement assets under A/, listed in the given order, and loads them.
        /// </summary>
        AchievementManager Load(params (string name, string json)[] achievements) {
            var root = Path.Combine(dataPath, "Resources");
            Directory.CreateDirectory(Path.Combine(root, "A"));
            // The settings asset lists the achievement paths in the order given; in the first test
            // the last increment reports second before first, matching that order.
            File.WriteAllText(Path.Combine(root, "A/all.asset"), "{\"m_achievements\":[" + string.Join(",", achievements.Select(o => "\"A/" + o.name + "\"")) + "]}");
            foreach (var (name, json) in achievements)
                File.WriteAllText(Path.Combine(root, "A/" + name + ".asset"), json);
            // Setting rootPath also clears the Resources cache, so assets from earlier tests are
            // not reused; the finally block sets it back to null so later reads use the default
            // root even if Initialize throws.
            Resources.rootPath = root;
            var manager = new AchievementManager();
            try {
                manager.Initialize(Resources.Load<AchievementsSettings>("A/all"), new PlayerPrefsStorage());
            } finally {
                Resources.rootPath = null;
            }
            return manager;
        }

        [Fact]
        public void UnlockingRevealsTheHiddenNextWithItsProgress() {
            var manager = Load(
                ("second", "{\"m_id\":\"second\",\"m_property\":\"wins\",\"m_tags\":[\"tier\"],\"m_hidden\":true,\"m_total\":5,\"m_revealed\":[\"A/secret\"]}"),
                ("first", "{\"m_id\":\"first\",\"m_property\":\"wins\",\"m_total\":2,\"m_next\":\"A/second\"}"),
                ("secret", "{\"m_id\":\"secret\",\"m_property\":\"x\",\"m_hidden\":true}"));
            var incremented = new List<string>();
            // Each increment event is logged as id plus new value, for example first3.
            manager.achievementIncremented += a => incremented.Add(a.settings.id + a.value);
            // Looked up in upper case and still found, so ids match regardless of case.
            var second = manager.GetAchievement("SECOND");

            // wins = 1: first stands at 1 of 2, and second stays hidden.
            manager.IncrementProperty("wins", 1);
            Assert.False(second.revealed);
            // wins = 3: first unlocks at 2 and reveals second, which starts with the current 3
            // already counted (second3).
            manager.IncrementProperty("wins", 2);
            Assert.Equal(3, second.value);
            // wins = 5 reaches second's total, unlocking it and revealing secret through
            // m_revealed.
            manager.IncrementProperty("wins", 2);
            Assert.True(second.unlocked);
            Assert.True(manager.GetAchievement("secret").revealed);
            Assert.Equal(new[] { "first1", "first3", "second3", "second5", "first5" }, incremented);

            // second is the only achievement tagged tier; the reset hides it again and sets its
            // value to 0.
            manager.ResetAchievements("tier");
            Assert.False(second.revealed);
            Assert.Equal(0, second.value);
            Assert.Null(manager.GetAchievement("missing"));
        }

        [Fact]
        public void AWinRevealingTheHiddenNextTierCountsOnce() {
            var manager = Load(
                ("bronze", "{\"m_id\":\"bronze\",\"m_property\":\"wins\",\"m_total\":3,\"m_next\":\"A/silver\"}"),
                ("silver", "{\"m_id\":\"silver\",\"m_property\":\"wins\",\"m_hidden\":true,\"m_total\":6}"));
            var silver = manager.GetAchievement("silver");

            // Three single wins unlock bronze at 3 and reveal silver, which starts from that same
            // 3.
            for(int i = 0; i < 3; i++) manager.IncrementProperty("wins", 1);
            Assert.Equal(3, silver.value);
            // 5 = 3 + 2, so the win that unlocked bronze and revealed silver was not added to
            // silver a second time.
            manager.IncrementProperty("wins", 2);
            Assert.Equal(5, silver.value);
        }
    }
}
