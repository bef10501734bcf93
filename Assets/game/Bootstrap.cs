/*
 * Awake registers services in the Locator in dependency order and records an undo for each one.
 * Start chains store setup, hub opening and the auth prompt as futures, and OnDestroy undoes
 * everything in reverse. The progress atom is the one channel from hub loading to the preloader
 * view. An Escape press goes to the router's Back.
 */
using System;
using System.Collections.Generic;
using Assets.game.logic.adSkinnerBox;
using Assets.game.logic.ads;
using Assets.game.logic.facebook;
using Assets.game.logic.rateUs;
using Assets.game.model.ads;
using Assets.game.scenes;
using Assets.game.views.preloader;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Audio;
using DraneTro.Logging;
using DraneTro.Logging.Unity;
using DraneTro.Localization;
using DraneTro.Purchasing;
using DraneTro.Purchasing.Unity;
using DraneTro.resources;
using DraneTro.Storage;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game
{
    /// <summary>
    /// Starts the game: logging, storage, English text and audio, then every service the code
    /// resolves; the preloader shows the loading of the hub and then the choice between guest and
    /// sign-in.
    /// It outlives scene loads; destroying it unregisters what it registered.
    /// </summary>
    public class Bootstrap : MonoBehaviour
    {
        /// <summary>
        /// Undo actions in registration order; OnDestroy runs them backwards, so later services go
        /// before the ones they resolved.
        /// </summary>
        private readonly List<Action> m_unregister = new List<Action>();
        /// <summary>
        /// Preloader progress in whole percent, from 0 to 100.
        /// </summary>
        private readonly IMutableAtom<int> m_progress = Atom.Value(0);
        /// <summary>
        /// Held directly so Start can initialize the same instance that is registered as IStore.
        /// </summary>
        private readonly UnityStore m_store = new UnityStore();
        private AppRouter m_router;
        private PreloaderView m_preloader;

        //--------------------------------------------------------------------------------------------------------------

        private void Awake()
        {
            // Keeps this object, and with it the Escape handling and the unregister list, alive
            // across scene loads.
            DontDestroyOnLoad(gameObject);
            LogManager.factory = new UnityLoggerFactory();
            // Registered before LogicServices because Account, AdsStore and Analytics resolve
            // IStorage when they are constructed.
            Register<IStorage>(new PlayerPrefsStorage());
            Localization.locale = "en";
            Audio.Init(new[] { Resources.Load<AudioEvent>("audio/" + Defines.Audio.STORE_GRAB) });

            LogicServices.Register();
            // LogicServices keeps its own undo list. Its single entry here runs after everything
            // registered below has been removed, and before storage.
            m_unregister.Add(LogicServices.Unregister);
            Register<IStore>(m_store);
            Register(new Ads(Resources.Load<AdsDef>("data/ads")));
            Register(new AdSkinnerBox());
            Register(new RateUs());
            Register(new ResourcesService());
            Register(new FacebookLogic());
            Register<IAppRouter>(m_router = new AppRouter());
            // Drop is queued right after the router's Unregister, so on destroy it runs before the
            // router leaves the Locator.
            m_unregister.Add(m_router.Drop);
            Register<IAppContext>(new scenes.AppContext());

            // The view model shares m_progress, so later writes to the atom are what the preloader
            // shows.
            m_preloader = UIViews.Resolve<PreloaderView, IPreloaderViewModel>(Defines.UI.Preloader, new PreloaderViewModel { progress = m_progress });
            m_preloader.ShowLoading();
            m_preloader.Show();
        }

        private void Start()
        {
            // Each step waits for the previous one: the hub opens once store initialization
            // completes, and auth is offered once the hub has loaded. Progress arrives as a 0..1
            // fraction; 0.456 becomes 46.
            m_store.Initialize(Resources.Load<UnityStoreProductsSettings>("data/UnityStoreProducts"))
                .WhenComplete(() => m_router.OpenHub(ScreenType.Home, (progress, text) => m_progress.value = Mathf.RoundToInt(progress * 100))
                    .WhenComplete(() =>
                    {
                        // Forces 100 in case the last reported fraction rounded below it.
                        m_progress.value = 100;
                        m_preloader.ShowAuth(OnAuth);
                    }));
        }

        private void Update()
        {
            // GetKeyDown is true only on the frame of the press, so one press triggers one Back.
            if (Input.GetKeyDown(KeyCode.Escape))
                m_router.Back();
        }

        private void OnDestroy()
        {
            // Hides the preloader in case no auth choice has ended it.
            m_preloader.HideAndDrop();
            // Backwards, so the latest registration is undone first, mirroring Awake.
            for (var i = m_unregister.Count - 1; i >= 0; i--)
                m_unregister[i]();
        }

        //--------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Signing in connects the social account; either choice ends the preloader.
        /// </summary>
        private void OnAuth(bool signIn)
        {
            if (signIn)
                Locator.Resolve<FacebookLogic>().Connect();
            m_preloader.HideAndDrop();
        }

        /// <summary>
        /// Pairs each registration with Unregister&lt;T&gt; under the same T, so the service is
        /// removed by the type it was registered as.
        /// </summary>
        private void Register<T>(T service)
        {
            Locator.Register(service);
            m_unregister.Add(Locator.Unregister<T>);
        }
    }
}
