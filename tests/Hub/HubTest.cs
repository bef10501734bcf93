using System.Collections.Generic;
using System.Linq;
using Assets.game.logic.account;
using Assets.game.scenes;
using Assets.game.scenes.mainScrollView;
using Assets.game.views.footerPanel;
using Assets.game.views.preloader;
using Assets.game.views.storeGrab;
using DraneTro.Unity;
using Tests.Scenes;
using UnityEngine;

namespace Tests.Hub {
    /// <summary>
    /// Boots, goes on as guest and closes the week bonus of the first visit, leaving the hub on
    /// its main page; the log is kept to read the analytics.
    /// </summary>
    public abstract class HubTest : TestBase {
        protected readonly List<string> log = new List<string>();

        protected HubTest() {
            Application.logMessageReceived += (message, stack, type) => log.Add(message);
        }

        protected static void Start() {
            BootedTest.Boot();
            Tap(View<PreloaderView>().m_playButton);
            Tap(View<StoreGrabView>().m_grabButton);
        }

        internal static MainScrollScene hub => (MainScrollScene)((AppRouter)Locator.Resolve<IAppRouter>()).activeScene;
        protected static IAccount account => Locator.Resolve<IAccount>();
        protected static FooterPanelView footer => View<FooterPanelView>();

        protected static T View<T>() where T : Object => Object.FindObjectOfType<T>();

        protected static T View<T>(System.Func<T, bool> match) where T : Object => Object.FindObjectsOfType<T>().First(match);

        protected static void Tap(Component button) {
            Host.Tap(button.gameObject);
            Frames(1);
        }
    }
}
