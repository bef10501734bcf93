/*
 * Provides the booted app and shared helpers for scene tests. The constructor boots, taps play,
 * keeps the AppRouter and puts an empty Screen under popups. The static helpers find views by type
 * and press buttons or Escape, letting one frame pass so the app reacts before assertions.
 */
using Assets._GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game;
using Assets.game.logic.account;
using Assets.game.scenes;
using Assets.game.views.preloader;
using DraneTro.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Scenes {
    /// <summary>
    /// Boots through the bootstrap, goes on as guest and sets a plain screen under the popups.
    /// </summary>
    public abstract class BootedTest : TestBase {
        internal readonly AppRouter router;

        protected BootedTest() {
            Boot();
            Tap(View<PreloaderView>().m_playButton);
            // The router is resolved only after the boot has run and play has been tapped.
            router = (AppRouter)Locator.Resolve<IAppRouter>();
            router.SetScene(() => new Screen());
        }

        protected static IAccount account => Locator.Resolve<IAccount>();

        internal static void Boot() {
            // The handler is never removed, so every scene loaded after this gets its own
            // MenuControl.
            SceneManager.sceneLoaded += (scene, mode) => new GameObject("MenuControl").AddComponent<MenuControl>();
            new GameObject("Bootstrap").AddComponent<Bootstrap>();
            // Four frames let the bootstrap reach the preloader.
            Frames(4);
        }

        internal static T View<T>() where T : Object => Object.FindObjectOfType<T>();

        internal static void Tap(Component button) {
            Host.Tap(button.gameObject);
            // One frame after the tap lets the button's handling and any scene change happen
            // before the caller asserts.
            Frames(1);
        }

        protected static void Back() {
            Input.Press(KeyCode.Escape);
            Frames(1);
        }

        sealed class Screen : SceneBase {
        }
    }
}
