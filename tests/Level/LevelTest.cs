/*
 * Sets up each level test in a fixed order. The constructor captures logs. Play then boots, passes
 * the preloader and the first-visit grab, adds the given levels and taps play on the main menu.
 * The static properties then find the running level's control, HUD, alert and account.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.game.logic.account;
using Assets.game.views.alertBox;
using Assets.game.views.game;
using Assets.game.views.mainMenu;
using Assets.game.views.preloader;
using Assets.game.views.storeGrab;
using DraneTro.Unity;
using Tests.Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Level {
    /// <summary>
    /// Plays the next level from the main menu's play button; the test stands in for the level's
    /// trigger objects through the GameControl placed when a level scene loads.
    /// </summary>
    public abstract class LevelTest : TestBase {
        /// <summary>
        /// Filled by each instance's log subscription; tests search it for analytics and ad lines.
        /// </summary>
        protected readonly List<string> log = new List<string>();

        protected LevelTest() {
            Application.logMessageReceived += (message, stack, type) => log.Add(message);
        }

        /// <summary>
        /// With modeChosen false, game_control_type is left unset, so the level asks for the
        /// control mode. The given levels are added to the account before play is tapped, which
        /// changes the level that starts.
        /// </summary>
        protected static void Play(bool modeChosen = true, params string[] levels) {
            if (modeChosen)
                PlayerPrefs.SetInt("game_control_type", 0);
            BootedTest.Boot();
            // The handler is attached before play, so every scene whose name starts with "Level"
            // gets a GameControl as it loads, including reloads on replay.
            SceneManager.sceneLoaded += (scene, mode) => {
                if (scene.name.StartsWith("Level")) new GameObject("GameControl").AddComponent<GameControl>();
            };
            Tap(View<PreloaderView>().m_playButton);
            Tap(View<StoreGrabView>().m_grabButton);
            foreach (var level in levels)
                account.AddLevel(level);
            // One frame passes before play so the menu shows the added levels, and three after it
            // for the level to come up.
            Frames(1);
            Tap(View<MainMenuView>().m_playButton);
            Frames(3);
        }

        protected static GameControl game => View<GameControl>();
        protected static GameView hud => View<GameView>();
        protected static AlertBoxView alert => View<AlertBoxView>();
        protected static IAccount account => Locator.Resolve<IAccount>();

        protected static T View<T>() where T : Object => Object.FindObjectOfType<T>();

        /// <summary>
        /// Joins every TextMeshPro text under the view with commas, so two views showing the same
        /// award texts compare equal.
        /// </summary>
        protected static string Texts(Component view) => string.Join(",", view.GetComponentsInChildren<TMP_Text>().Select(o => o.text));

        protected static void Tap(Component button) {
            Host.Tap(button.gameObject);
            Frames(1);
        }
    }
}
