/*
 * Drives the PvP flow on the hub from start to end: the mode picker's lock rules, the energy check
 * when a tile is tapped, a full race from the mode tap through the countdown to the reward alert,
 * the reward for not finishing, and leaving with Back. The constructor's sceneLoaded handler fills
 * each PvpLevel scene with what a race needs. The finish sits 100 units along x from the start, so
 * a player's x position maps straight to progress. The helpers find picker tiles by child path and
 * find views by type, which relies on each view existing once.
 */
using System.Collections.Generic;
using System.Linq;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.logic.account;
using Assets.game.model.levels;
using Assets.game.scenes;
using Assets.game.scenes.pvpGame;
using Assets.game.views.alertBox;
using Assets.game.views.mainMenu;
using Assets.game.views.pvpChooseMode;
using Assets.game.views.pvpGame;
using Assets.game.views.pvpSearchOpponent;
using DraneTro.Unity;
using GetOverIt.Trap;
using Photon.Pun;
using TMPro;
using Tests.Hub;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Pvp {
    /// <summary>
    /// The host places a race level's objects: start at x 0, finish at x 100, a camera and a trap.
    /// </summary>
    public class PvpTests : HubTest {
        public PvpTests() {
            // The handler fires on every scene load, so the name check keeps race objects out of
            // the hub and other scenes.
            SceneManager.sceneLoaded += (scene, mode) => {
                if (!scene.name.StartsWith("PvpLevel")) return;
                new GameObject("GameControl").AddComponent<GameControl>();
                new GameObject("Start").AddComponent<StartPoint>();
                new GameObject("Finish").AddComponent<FinishPoint>().transform.position = new Vector3(100, 0, 0);
                new GameObject("Camera", typeof(Camera), typeof(CameraFollow));
                new GameObject("Trap", typeof(Animator), typeof(TrapAnimated));
            };
        }

        static IAppRouter router => Locator.Resolve<IAppRouter>();
        static PvpChooseModeView picker => View<PvpChooseModeView>();
        /// <summary>
        /// Each tile has lockedRoot/lockText for its lock message, unlockedRoot active when the
        /// mode is open, and buttons0 as the button that starts it.
        /// </summary>
        static string LockText(string tile) => picker.transform.Find(tile + "/lockedRoot/lockText").GetComponent<TMP_Text>().text;
        static bool Unlocked(string tile) => picker.transform.Find(tile + "/unlockedRoot").gameObject.activeSelf;
        static void TapTile(string tile) => Tap(picker.transform.Find(tile + "/buttons0"));
        static AlertBoxView alert => View<AlertBoxView>();
        static string status => View<PvpGameView>().transform.Find("statusText").GetComponent<TMP_Text>().text;
        static float trapSpeed => View<Animator>().speed;
        /// <summary>
        /// The local player's character is the one whose Photon view is owned here. The other
        /// characters in the room are the opponents.
        /// </summary>
        static CharacterView me => CharacterView.CharacterViews.First(o => o.PhotonView.IsMine);

        /// <summary>
        /// When tutorialDone is true, three-star data is saved for the first three levels before
        /// the picker opens, which is what unlocks race.
        /// </summary>
        static void OpenPicker(bool tutorialDone) {
            Start();
            if (tutorialDone) CompleteTutorial();
            router.OpenPvpChooseMode();
            Frames(1);
        }

        static void CompleteTutorial() {
            foreach (var level in new[] { "level1", "level2", "level3" })
                account.SaveDataForLevel(level, new LevelData { stars = 3, seconds = 20 });
        }

        /// <summary>
        /// Ten frames are enough for the opponent search to fill the room and load PvpLevel1, as
        /// the full race test asserts.
        /// </summary>
        static void StartRace() {
            Start();
            CompleteTutorial();
            Tap(View<MainMenuView>().m_pvpButton);
            TapTile("race");
            Frames(10);
        }

        [Fact]
        public void RaceIsLockedUntilTheTutorialIsDoneAndTheOtherModesByGrabbedSets() {
            OpenPicker(false);
            Assert.False(Unlocked("race"));
            // Race counts passed tutorial levels toward 3, and the other modes count grabbed sets.
            Assert.Equal("Pass 0/3 levels to unlock", LockText("race"));
            Assert.Equal("Collect 0/3 sets to unlock", LockText("deadRace"));
            var sets = (Account)account;
            // AddGrabbedSet is on Account and not on IAccount, hence the cast.
            for (int i = 0; i < 3; i++) sets.AddGrabbedSet("set" + i);
            Frames(1);
            Assert.True(Unlocked("deadRace"));
            // deadRace opens at 3 sets. royalRace needs 20, and once 20 are reached it reads
            // "Coming soon" instead.
            Assert.Equal("Collect 3/20 sets to unlock", LockText("royalRace"));
            for (int i = 3; i < 20; i++) sets.AddGrabbedSet("set" + i);
            Frames(1);
            Assert.Equal("Coming soon", LockText("royalRace"));
            CompleteTutorial();
            // The picker is reopened after the levels are recorded, so the race tile is read
            // again.
            router.OpenPvpChooseMode();
            Frames(1);
            Assert.True(Unlocked("race"));
        }

        [Fact]
        public void ATapWhileNotRunningIsIgnoredAndShortEnergyOpensTheNoEnergyAlertSpendingNothing() {
            OpenPicker(true);
            // A modal alert is opened first, so the tile tap that follows is ignored: no search
            // view appears and no energy is spent.
            router.Alert("", "", true, "ok", null);
            Frames(1);
            TapTile("race");
            Assert.Null(View<PvpSearchOpponentView>());
            Assert.Equal(5, account.energy);
            Tap(alert.m_positiveButton);
            // At 0 energy the tap opens the "Out of energy" alert, leaves energy at 0 and starts
            // no search.
            account.AddEnergy(-5);
            TapTile("race");
            Assert.Equal("Out of energy", alert.m_title.text);
            Assert.Equal(0, account.energy);
            Assert.Null(View<PvpSearchOpponentView>());
        }

        [Fact]
        public void TheRaceFromTheModeTapFillsTheRoomCountsDownAndPlacesTheFinisherFirst() {
            Start();
            CompleteTutorial();
            Tap(View<MainMenuView>().m_pvpButton);
            TapTile("race");
            // The race costs 1 energy, taken at the tap (5 to 4), before the search view shows.
            Assert.Equal(4, account.energy);
            Assert.NotNull(View<PvpSearchOpponentView>());
            Frames(10);
            Assert.Null(View<PvpSearchOpponentView>());
            Assert.Equal("PvpLevel1", SceneManager.GetActiveScene().name);
            // Before the start the trap animator is frozen at speed 0 and the PvpBlock object is
            // active.
            Assert.Equal(0, trapSpeed);
            Assert.True(View<PvpBlock>().gameObject.activeSelf);
            // Three characters are in the race: the local "Player" and two opponents, whose names
            // appear on the game canvas labels.
            Assert.Equal(3, CharacterView.CharacterViews.Count());
            Assert.Equal(new[] { "Player", "Rex", "Mia" }, Object.FindObjectsOfType<TMP_Text>().Where(o => o.transform.parent.GetComponent<PvPGameCanvas>()).Select(o => o.text));

            var statuses = new List<string>();
            // Sampling the status text over 120 frames, and keeping only the changes, captures the
            // whole countdown sequence.
            for (int i = 0; i < 120; i++) {
                Frames(1);
                if (statuses.LastOrDefault() != status) statuses.Add(status);
            }
            Assert.Equal(new[] { "Get ready", "3", "2", "1", "Go!", "" }, statuses);
            // After "Go!" the trap runs at speed 1 and the block is gone.
            Assert.Equal(1, trapSpeed);
            Assert.Null(View<PvpBlock>());

            me.transform.position = new Vector3(25, 0, 0);
            Frames(2);
            var view = View<PvpGameView>();
            // At x 25 on a 0 to 100 course, progress is 0.25. The opponents have not moved, so
            // theirs stays 0, and the player icon sits at 25 along the bar.
            Assert.Equal(0.25f, view.model.MyProgress.value);
            Assert.Equal(new[] { 0f, 0f }, view.model.Progress.value);
            Assert.Equal(25f, view.transform.Find("myPlayerIcon").GetComponent<Image>().rectTransform.anchoredPosition.x);

            int gold = account.gold;
            me.transform.position = new Vector3(98, 0, 0);
            // Seven 1-second frames after moving to x 98, the player has finished first and the
            // result alert shows the reward.
            Frames(7, 1f);
            Assert.Equal("Place 1", alert.m_title.text);
            Assert.Equal("Rating +30\nGold +100", alert.m_message.text);
            Tap(alert.m_positiveButton);
            // Taking the reward adds 30 rating and 100 gold, counts one started PvP level, returns
            // to the hub and disconnects Photon.
            Assert.Equal(30, account.rating);
            Assert.Equal(gold + 100, account.gold);
            Assert.Equal(1, (int)account.pvpLevelsStarted.value);
            Assert.NotNull(hub);
            Assert.False(PhotonNetwork.IsConnected);
        }

        [Fact]
        public void APlayerWhoDoesNotFinishGetsTheDefaultReward() {
            StartRace();
            int gold = account.gold;
            // With 320 1-second frames and no movement the race runs out. The "Not finished"
            // reward is 2 rating and no gold.
            Frames(320, 1f);
            Assert.Equal("Not finished", alert.m_title.text);
            Tap(alert.m_positiveButton);
            Assert.Equal(2, account.rating);
            Assert.Equal(gold, account.gold);
        }

        [Fact]
        public void BackAsksBeforeLeavingAndLeavingRestoresPlayerCollisions() {
            StartRace();
            int players = LayerMask.NameToLayer("Player");
            // During a race, players on the Player layer ignore collisions with each other.
            // Leaving the race turns this back off.
            Assert.True(Physics.GetIgnoreLayerCollision(players, players));
            Input.Press(KeyCode.Escape);
            Frames(1);
            Assert.Equal("Quit", alert.m_title.text);
            // The negative answer keeps the race running. The positive answer further down leaves
            // it, restores collisions and disconnects.
            Tap(alert.m_negativeButton);
            Assert.NotNull(View<PvpGameView>());
            Input.Press(KeyCode.Escape);
            Frames(1);
            Tap(alert.m_positiveButton);
            Frames(2);
            Assert.Null(View<PvpGameView>());
            Assert.False(Physics.GetIgnoreLayerCollision(players, players));
            Assert.False(PhotonNetwork.IsConnected);
        }
    }
}
