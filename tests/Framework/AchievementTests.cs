using System.Collections.Generic;
using System.IO;
using DraneTro.Achievements;
using DraneTro.Storage;
using UnityEngine;
using Xunit;

namespace Tests.Framework {
    public class AchievementTests : TestBase {
        [Fact]
        public void UnlockingRevealsTheHiddenNextWithItsProgress() {
            var root = Path.Combine(dataPath, "Resources");
            Directory.CreateDirectory(Path.Combine(root, "A"));
            File.WriteAllText(Path.Combine(root, "A/all.asset"), "{\"m_achievements\":[\"A/second\",\"A/first\",\"A/secret\"]}");
            File.WriteAllText(Path.Combine(root, "A/first.asset"), "{\"m_id\":\"first\",\"m_property\":\"wins\",\"m_total\":2,\"m_next\":\"A/second\"}");
            File.WriteAllText(Path.Combine(root, "A/second.asset"), "{\"m_id\":\"second\",\"m_property\":\"wins\",\"m_tags\":[\"tier\"],\"m_hidden\":true,\"m_total\":5,\"m_revealed\":[\"A/secret\"]}");
            File.WriteAllText(Path.Combine(root, "A/secret.asset"), "{\"m_id\":\"secret\",\"m_property\":\"x\",\"m_hidden\":true}");
            Resources.rootPath = root;
            var manager = new AchievementManager();
            try {
                manager.Initialize(Resources.Load<AchievementsSettings>("A/all"), new PlayerPrefsStorage());
            } finally {
                Resources.rootPath = null;
            }
            var incremented = new List<string>();
            manager.achievementIncremented += a => incremented.Add(a.settings.id + a.value);
            var second = manager.GetAchievement("SECOND");

            manager.IncrementProperty("wins", 1);
            Assert.False(second.revealed);
            manager.IncrementProperty("wins", 2);
            Assert.Equal(3, second.value);
            manager.IncrementProperty("wins", 2);
            Assert.True(second.unlocked);
            Assert.True(manager.GetAchievement("secret").revealed);
            Assert.Equal(new[] { "first1", "first3", "second3", "second5", "first5" }, incremented);

            manager.ResetAchievements("tier");
            Assert.False(second.revealed);
            Assert.Equal(0, second.value);
            Assert.Null(manager.GetAchievement("missing"));
        }

        [Fact]
        public void AWinRevealingTheHiddenNextTierCountsOnce() {
            var root = Path.Combine(dataPath, "Resources");
            Directory.CreateDirectory(Path.Combine(root, "A"));
            File.WriteAllText(Path.Combine(root, "A/all.asset"), "{\"m_achievements\":[\"A/bronze\",\"A/silver\"]}");
            File.WriteAllText(Path.Combine(root, "A/bronze.asset"), "{\"m_id\":\"bronze\",\"m_property\":\"wins\",\"m_total\":3,\"m_next\":\"A/silver\"}");
            File.WriteAllText(Path.Combine(root, "A/silver.asset"), "{\"m_id\":\"silver\",\"m_property\":\"wins\",\"m_hidden\":true,\"m_total\":6}");
            Resources.rootPath = root;
            var manager = new AchievementManager();
            try {
                manager.Initialize(Resources.Load<AchievementsSettings>("A/all"), new PlayerPrefsStorage());
            } finally {
                Resources.rootPath = null;
            }
            var silver = manager.GetAchievement("silver");

            for(int i = 0; i < 3; i++) manager.IncrementProperty("wins", 1);
            Assert.Equal(3, silver.value);
            manager.IncrementProperty("wins", 2);
            Assert.Equal(5, silver.value);
        }
    }
}
