/*
 * Covers three small helpers: placeholder replacement from name/value pairs, a frame-driven PvP
 * countdown that reports whole seconds, and a tracker that compares a polled value with its
 * previous poll.
 */
using System.Collections.Generic;
using Assets.game.scenes.helpers;
using Assets.game.scenes.pvpGame;
using DraneTro.Localization;
using Xunit;

namespace Tests.Framework {
    public class HelpersTests : TestBase {
        [Fact]
        public void StringUtilsReplacesKnownPlaceholdersOnly() {
            // Pairs alternate name and value. "<who>" has no pair and stays, "<n>" becomes 1, and
            // lone '<' characters pass through.
            Assert.Equal("Hi Ann, <who> 1 < 2 <", StringUtils.Replace("Hi <user>, <who> <n> < 2 <", new object[] { "user", "Ann", "n", 1 }));
            Assert.Equal("<user>", StringUtils.Replace("<user>", new object[0]));
        }

        [Fact]
        public void PvpTimerCountsDownPerFrameAndCompletesAFrameAfterZero() {
            var reported = new List<int>();
            var timer = new PvpTimer(reported.Add);
            timer.Start(0.25f);
            Frames(2);
            // Two frames yield three reports, all 0 while less than one whole second remains.
            Assert.Equal(new[] { 0, 0, 0 }, reported);
            Assert.False(timer.Complete);
            Frames(1);
            Assert.False(timer.Complete);
            Frames(1);
            // With 0.1 s frames, 0.25 s runs out during the third frame (0.3 s), and Complete
            // turns true one frame later.
            Assert.True(timer.Complete);
            timer.Start(3f);
            // After Destroy the timer no longer counts, so the 3 s just started stays at 3.
            timer.Destroy();
            Frames(3);
            Assert.Equal(3f, timer.TimeValue);
        }

        [Fact]
        public void PropertyTrackerReportsAChangeOnceAgainstThePreviousPoll() {
            string value = "a";
            var tracker = new PropertyTracker<string>(() => value);
            Assert.False(tracker.Changed());
            value = "b";
            Assert.True(tracker.Changed());
            Assert.False(tracker.Changed());
            value = null;
            // A change to null counts like any other change, and the following poll is quiet
            // again.
            Assert.True(tracker.Changed());
            Assert.False(tracker.Changed());
        }
    }
}
