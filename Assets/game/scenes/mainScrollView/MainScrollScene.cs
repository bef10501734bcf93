/*
 * Hosts the menu's pages as child scenes inside one horizontal scroll-snap view: store, sets,
 * home, collection, and roulette unless the SDK removes it. Page index, ScreenType value and
 * position in m_scenes are the same number, and m_activeScene tracks the page in view. A page
 * change sends Leave and Enter to the child scenes, logs analytics, tells the context and switches
 * the 3D menu camera. Focus, pause, resume and drop are passed on to the children. Load must
 * complete before pages change, because it finds the MenuControl that the camera and character
 * profile calls use.
 */
using Assets._GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.logic.account;
using DraneTro.Unity;
using DraneTro.Async;
using Assets.game.views.MainScrollView;
using System.Collections;
using Assets.game.logic.analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI.Extensions;

namespace Assets.game.scenes.mainScrollView
{
    internal class MainScrollScene : SingleViewScene<MainScrollView, IMainScrollModel>
    {
        private readonly int m_startSceneIndex;
        private readonly ISceneWithView[] m_scenes;
        private readonly string[] m_sceneNames;
        private ISceneWithView m_activeScene;
        private MenuControl m_menuController;
        /// <summary>
        /// Relies on ScreenType values matching array positions; an m_activeScene that is not in
        /// the array would give -1.
        /// </summary>
        public ScreenType activeScreen => (ScreenType) Array.IndexOf(m_scenes, m_activeScene);

        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private readonly IAnalytics m_analytics = Locator.Resolve<IAnalytics>();


        //--------------------------------------------------------------------------------------------------------------

        public MainScrollScene(ScreenType screenType = ScreenType.Home)
        {
            m_startSceneIndex = (int)screenType; 
            // The view is created first because the child views are then parented into its
            // ScrollSnap container.
            CreateView(Defines.UI.MainScrollView, CreateMainScollModel());

            if (UE.ASDK.instance.removeGameContent("roulette"))
            {
                m_scenes = new ISceneWithView[]
                {
                    new store.StoreScene(),
                    new collection.SetsScene(SetMenuControllActualProfile),
                    new main.MainMenuScene(),
                    new collection.CollectionScene(SetMenuControllActualProfile)
                };

                // Names used in footer analytics events, one per page, in the same order as
                // m_scenes.
                m_sceneNames = new[] {"store", "sets", "main", "collection"};
            }
            else
            {
                m_scenes = new ISceneWithView[]
                {
                    new store.StoreScene(),
                    new collection.SetsScene(SetMenuControllActualProfile),
                    new main.MainMenuScene(), 
                    new collection.CollectionScene(SetMenuControllActualProfile),
                    new roulette.RouletteScene()
                };

                m_sceneNames = new[] {"store", "sets", "main", "collection", "roulette"};
            }


            // Parenting in array order makes each child's page index equal to its array index.
            // worldPositionStays false keeps each child's layout relative to the container.
            for (var i = 0; i < m_scenes.Length; i++)
                m_scenes[i].view.rectTransform.SetParent(view.ScrollSnap.containerTransform, false);

            // The start index must lie within m_scenes; a larger ScreenType value indexes past the
            // array.
            m_activeScene =  m_scenes[m_startSceneIndex];

            // The children are added before UpdateList and SetPage, so the page list includes them
            // when the start page is set.
            view.ScrollSnap.onPageChange += OnScrollSnapPageChange;
            view.ScrollSnap.Start();
            view.ScrollSnap.UpdateList();
            view.ScrollSnap.SetPage(m_startSceneIndex);
            Locator.Resolve<logic.ads.Ads>().CheckBanner();
        }

        /// <summary>
        /// Every page change updates the child scenes first, then informs the context of the new
        /// index.
        /// </summary>
        private void OnScrollSnapPageChange(int pageIndex)
        {
            OnSelectionPageChanged(pageIndex);
            context.MainMenuScroll(pageIndex);
        }

        //--------------------------------------------------------------------------------------------------------------

        public Future Load(ProgressHandler progress)
        {
            // Wraps the coroutine in a Completer whose future resolves once the menu scene is
            // ready and MenuControl has been found.
            return Future.Run(() =>
            {
                var completer = new Completer();
                Engine.StartCoroutine(LoadInternal(progress, completer));
                return completer.future;
            });
        }

        private IEnumerator LoadInternal(ProgressHandler progress, Completer completer)
        {
            // The lightmap menu scene is loaded only if it is not already active, and progress is
            // reported as a percentage, so 0.45 becomes "LOADING 45%".
            if (SceneManager.GetActiveScene().name != "Scene-Menu_Lightmap")
            {
                var op = SceneManager.LoadSceneAsync("Scene-Menu_Lightmap");
                
                while (op.isDone == false)
                {
                    progress(op.progress, $"LOADING {Mathf.RoundToInt(op.progress*100)}%");
                    yield return null;
                }
            }

            m_menuController = UnityEngine.Object.FindObjectOfType<MenuControl>();
            SetMenuControllActualProfile();
            
            completer.Complete();
        }

        public void GoToScreen(ScreenType screenType)
        {
            if (sceneState == SceneState.Active)
            {
                // Nothing happens unless this scene is active, and out-of-range values are
                // ignored.
                if((int)screenType < 0 || (int)screenType >= m_scenes.Length) return;

                // A real page change reaches the context through OnScrollSnapPageChange. When
                // already on that page, only the context is told again.
                if (view.ScrollSnap.CurrentPage() != (int) screenType)
                {
                    view.ScrollSnap.ChangePage((int)screenType);
                }
                else
                {
                    context.MainMenuScroll((int)screenType);
                }
            }
        }

        private void OnSelectionPageChanged(int index)
        {
            if (sceneState == SceneState.Active && index >= 0 && index < m_scenes.Length)
            {
                // Leave and Enter are sent only when the page actually changes, while analytics
                // and the camera update run for every page event.
                if (m_activeScene != m_scenes[index])
                {
                    m_activeScene.ApplySceneEvent(SceneEvent.Leave);
                    m_activeScene = m_scenes[index];
                    m_activeScene.ApplySceneEvent(SceneEvent.Enter);   
                }

                m_analytics.FirstInteraction($"footer_{m_sceneNames[index]}");
                m_analytics.TrackScreenOpen(m_scenes[index].analyticsName);
                
                // The collection page puts the camera in focus mode; every other page uses the
                // panorama view.
                if (m_activeScene is collection.CollectionScene)
                {
                    m_menuController.SetMainMenuCameraToFocus();
                }
                else
                {
                    m_menuController.SetMainMenuCameraToPanaram();
                }
            }
        }

        protected override void OnBack()
        {
            var title = DraneTro.Localization.Localization.Localize("EXITGAME_POPUP_TITLE");
            var msg = DraneTro.Localization.Localization.Localize("EXITGAME_POPUP_DESC");
            var positiveButton = DraneTro.Localization.Localization.Localize("EXITGAME_POPUP_OK");
            var negativeButton = DraneTro.Localization.Localization.Localize("EXITGAME_POPUP_NO");

            if (UE.ASDK.instance.removeGameContent("exitGame"))
            {
                UE.ASDK.instance.exitGame("MainMenu");
            }
            else
            {
                router.Alert(title, msg, true, negativeButton, positiveButton).Then(button => { if (button == AlertButton.Negative) UE.ASDK.instance.exitGame("MainMenu"); });
            }
        }

        protected override void OnFocus()
        {
            base.OnFocus();
            // The visible child is entered again when this scene regains focus, and the context is
            // sent its page again.
            m_activeScene.ApplySceneEvent(SceneEvent.Enter);
            context.MainMenuScroll((int)activeScreen);
        }

        protected override void OnFocusLost()
        {
            base.OnFocusLost();
            m_activeScene.ApplySceneEvent(SceneEvent.Leave);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Pause and resume reach every child, not only the visible one. On resume the
            // character profile is reapplied from the account's current active items.
            foreach (var scene in m_scenes)
                scene.ApplySceneEvent(SceneEvent.Resume);
            
            SetMenuControllActualProfile();
        }

        protected override void OnPause()
        {
            foreach (var scene in m_scenes)
                scene.ApplySceneEvent(SceneEvent.Pause);

            base.OnPause();
        }

        protected override void OnDrop()
        {
            // Unsubscribing before dropping the children stops page events from reaching children
            // that are already dropped.
            view.ScrollSnap.onPageChange -= OnScrollSnapPageChange;

            foreach (var scene in m_scenes)
                scene.ApplySceneEvent(SceneEvent.Drop);

            base.OnDrop();
        }

        private void SetMenuControllActualProfile()
        {
            // Does nothing until Load has found the MenuControl. The sets and collection pages
            // also receive this method as a callback.
            if (m_menuController != null)
            {
                m_menuController.SetCharacterProfile(new CharacterProfile(m_account.activeCharacter.value, m_account.activeKnife.value, m_account.activeBox.value));
            }
        }

        //--------------------------------------------------------------------------------------------------------------

        private IMainScrollModel CreateMainScollModel()
        {
            return new MainScrollModel();
        }
    }
}
