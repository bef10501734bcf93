using DraneTro.Unity;

namespace Assets.game.scenes
{
    /// <summary>
    /// Screen on the app router: the router's scene events reach the On* handlers, and a scene
    /// counts as active only while it has focus and no overlay pauses it.
    /// </summary>
    public abstract class SceneBase : DroppableBase, IScene
    {
        protected IAppRouter router { get; } = Locator.Resolve<IAppRouter>();
        protected IAppContext context { get; } = Locator.Resolve<IAppContext>();

        protected SceneState sceneState => m_focused && !m_paused && !dropped ? SceneState.Active : SceneState.Inactive;

        /// <summary>
        /// What the header and footer show while this scene is on screen; null when the scene
        /// set none.
        /// </summary>
        public HeaderState header { get; private set; }

        private bool m_focused;
        private bool m_paused;

        //--------------------------------------------------------------------------------------------------------------

        public void ApplySceneEvent(SceneEvent e)
        {
            switch (e)
            {
                case SceneEvent.Focus:
                    m_focused = true;
                    ShowHeader();
                    OnFocus();
                    break;
                case SceneEvent.Unfocus:
                    m_focused = false;
                    OnFocusLost();
                    break;
                case SceneEvent.Pause:
                    m_paused = true;
                    OnPause();
                    break;
                case SceneEvent.Resume:
                    m_paused = false;
                    ShowHeader();
                    OnResume();
                    break;
                case SceneEvent.Destroy:
                    Drop();
                    break;
            }
        }

        internal void Back()
        {
            OnBack();
        }

        /// <summary>
        /// Runs before the scene's own handlers, so a hub page that the hub enters from them
        /// shows its header last.
        /// </summary>
        private void ShowHeader()
        {
            if (sceneState == SceneState.Active)
                context.ShowHeader(header);
        }

        protected void SetHeader(HeaderState state)
        {
            header = state;
        }

        //--------------------------------------------------------------------------------------------------------------

        protected virtual void OnBack()
        {
            router.RouteBack(this);
        }

        protected virtual void OnFocus()
        {
        }

        protected virtual void OnFocusLost()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnResume()
        {
        }
    }
}
