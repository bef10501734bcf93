/*
 * Plays a level through its GameControl. It covers the first-run control-mode prompt, pausing on
 * return from the background, and the wooden chest with and without ads. It covers death and
 * revive, replay and quit prompts that depend on the backpack, and finishing at the door.
 * Frames(n, dt) advances n frames of dt seconds, and game.time shows whether the level clock runs.
 */
using Assets.game.scenes;
using Assets.game.views.chest;
using Assets.game.views.game;
using Assets.game.views.gameLose;
using Assets.game.views.mainMenu;
using UE;
using UnityEngine;
using Xunit;

namespace Tests.Level {
    public class LevelTests : LevelTest {
        [Fact]
        public void FirstStartAsksForTheControlModeAndHoldsHintsUntilChosen() {
            // With no saved mode the Controls alert holds the level: the hint query shows no view
            // and the clock stands still.
            Play(modeChosen: false);
            game.EnterQuery(1);
            var time = game.time;
            Frames(5);
            Assert.Equal("Controls", alert.m_title.text);
            Assert.Null(View<GameQueryView>());
            Assert.Equal(time, game.time);

            // The negative button picks Finger and saves it. It switches the HUD to the second
            // hint, hides the joystick and shows the finger tutorial.
            Tap(alert.m_negativeButton);
            Assert.Equal((int)GameControlMode.Finger, PlayerPrefs.GetInt("game_control_type"));
            Assert.Equal(GameControlMode.Finger, game.CharacterControls.mode);
            Assert.True(hud.m_query.m_hints[1].activeSelf && !hud.m_query.m_hints[0].activeSelf);
            Assert.False(hud.m_joystick.gameObject.activeSelf);
            Assert.True(hud.isTutorialMoveFingerActive);
            Tap(hud.m_jumpButton);
            // A jump ends the tutorial and disables the button until SetGrounded(true) enables it
            // again.
            Assert.False(hud.isTutorialMoveFingerActive || hud.m_jumpButton.interactable);
            game.SetGrounded(true);
            Assert.True(hud.m_jumpButton.interactable);
            Assert.Contains("Analytics: LevelStart level1", log);
        }

        [Fact]
        public void ClosingTheControlChooserLeavesTheLevelRunningWithNoPauseScreen() {
            Play(modeChosen: false);
            // Closing the chooser with the positive button starts the clock without a pause
            // screen.
            Tap(alert.m_positiveButton);
            var time = game.time;
            Frames(2);
            Assert.Null(View<GamePauseView>());
            Assert.True(game.time > time);
        }

        [Fact]
        public void ReturningFromTheBackgroundPausesTheLevelWithThePauseScreen() {
            Play();
            // In the background the HUD is gone; on return the pause screen shows and the clock
            // stays frozen.
            Host.Pause(true);
            Frames(1);
            Assert.Null(hud);
            Host.Pause(false);
            var time = game.time;
            Frames(2);
            Assert.NotNull(View<GamePauseView>());
            Assert.Equal(time, game.time);
        }

        [Theory]
        [InlineData("success", false, true)]
        [InlineData("cancel", true, true)]
        [InlineData("cancel", false, false)]
        public void WoodenChestAwardsIntoTheRunAfterTheAdOrWithoutItWhenAdsAreOff(string adResult, bool noAds, bool unlocked) {
            ASDK.adResult = adResult;
            if (noAds) ASDK.on.Add("noAd");
            Play();
            game.EnterChest(4, Chest.Kind.Wooden);
            Frames(1);
            Assert.Equal("Wooden chest", hud.m_chest.m_title.text);
            Assert.True(hud.m_chest.gameObject.activeSelf);
            Tap(hud.m_chest.m_unlockButton);
            Frames(2);
            var time = game.time;
            Assert.Equal(unlocked, View<ChestView>() != null);
            if (unlocked) {
                var award = Texts(View<ChestView>());
                Tap(View<ChestView>().m_grabButton);
                Assert.Null(View<ChestView>());
                Assert.False(hud.m_chest.gameObject.activeSelf);
                Tap(hud.m_pauseButton);
                // The award lands in the run's backpack and appears on the pause screen with the
                // same texts.
                Assert.Equal(award, Texts(View<GamePauseView>().m_backpack));
                Tap(View<GamePauseView>().m_resumeButton);
            }
            game.LeaveChest(4, Chest.Kind.Wooden);
            // One 1 s frame after leaving shows the clock runs; entering again shows the chest
            // prompt only if it stayed locked.
            Frames(2, 1f);
            Assert.True(game.time > time);
            game.EnterChest(4, Chest.Kind.Wooden);
            Assert.Equal(!unlocked, hud.m_chest.gameObject.activeSelf);
            Assert.Equal(noAds ? 0 : 1, log.FindAll(o => o.StartsWith("ASDK.showRewardVideo")).Count);
        }

        [Fact]
        public void DeathShowsTheLoseScreenAfterTwoSecondsAndTheAdRevives() {
            Play();
            game.Kill();
            // Death waits two seconds: no lose screen after 1.5 s, the lose screen after 2.5 s.
            Frames(1, 1.5f);
            Assert.Null(View<GameLoseView>());
            Frames(1, 1f);
            var lose = View<GameLoseView>();
            Assert.Equal("Level 1", lose.m_title.text);
            var time = game.time;
            Tap(lose.m_reviveButton);
            Frames(2);
            Assert.Null(View<GameLoseView>());
            Assert.True(game.time > time);
            // Revive closes the lose screen, restarts the clock and logs the ad analytics.
            Assert.Contains("Analytics: WatchGameReliveRewardedAd level1", log);
        }

        [Fact]
        public void ReplayAndQuitAskOnlyBeforeLosingANonEmptyBackpack() {
            Play();
            var first = game;
            Tap(hud.m_pauseButton);
            Tap(View<GamePauseView>().m_replayButton);
            // With an empty backpack, replay asks nothing and reloads, so the old GameControl
            // compares equal to null and a new one exists.
            Frames(4);
            Assert.Null(alert);
            Assert.True(first == null && game != null);

            // Five coins make the backpack non-empty, so replay and exit both ask first; the
            // negative button cancels and the positive one leaves.
            game.AddCoins(5, Vector3.zero);
            Tap(hud.m_pauseButton);
            Tap(View<GamePauseView>().m_replayButton);
            Assert.Equal("Replay the level?", alert.m_title.text);
            Tap(alert.m_negativeButton);
            Tap(View<GamePauseView>().m_exitButton);
            Assert.Equal("Leave the level?", alert.m_title.text);
            Tap(alert.m_positiveButton);
            Frames(3);
            Assert.Null(game);
            Assert.NotNull(View<MainMenuView>());
            // Gold stays at 50, so the five backpack coins are lost on leaving.
            Assert.Equal(50, account.gold);
        }

        [Theory]
        [InlineData("level1", "level2", 60)]
        [InlineData("level3", "level4", 90)]
        public void DoorSavesTheBestUnlocksTheNextLevelAndOpensTheResultAfterASecond(string level, string next, float twoStars) {
            // level3 needs level2 and level3 added first; level1 is the level a fresh account
            // starts.
            Play(true, level == "level3" ? new[] { "level2", "level3" } : new string[0]);
            // Two 10 s frames give 20 s of play, the seconds saved below; a 0 s frame then updates
            // the HUD with the clock unchanged.
            Frames(2, 10f);
            Frames(1, 0f);
            // The time bar shows the share of the two-star limit left: (60 - 20) / 60 ≈ 0.667 for
            // level1 and (90 - 20) / 90 ≈ 0.778 for level3, with the third star still lit.
            Assert.Equal((twoStars - game.time) / twoStars, hud.m_timeBar.value, 3);
            Assert.True(hud.m_stars[2].activeSelf);
            game.AddCoins(7, Vector3.zero);
            game.OpenDoor();
            // OpenDoor saves 3 stars and 20 s at once and unlocks the next level.
            Assert.Equal(3, account.GetDataForLevel(level).stars);
            Assert.Equal(20, account.GetDataForLevel(level).seconds);
            Assert.Contains(next, account.levels.value);
            Frames(1, 0.5f);
            Assert.Null(alert);
            Frames(1, 0.6f);
            // The result alert appears between 0.5 s and 1.1 s after the door, and confirming it
            // adds the 7 collected coins to the account.
            Assert.StartsWith("Stars: 0 before, 3 now", alert.m_message.text);
            var gold = account.gold;
            Tap(alert.m_positiveButton);
            Frames(3);
            Assert.Equal(gold + 7, account.gold);
            Assert.NotNull(View<MainMenuView>());
        }
    }
}
