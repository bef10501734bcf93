/*
 * Pause popup. Four buttons forward to the model's resume, exit, replay and options actions, and
 * each render hands the backpack collection to the nested list, which builds the items.
 */
using Assets.game.views.collection;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using UnityEngine.UI;

namespace Assets.game.views.game
{
    public class GamePauseView : UIAnimatedView<GamePauseViewModel>
    {
        public CollectionHorizontalItemsView m_backpack;
        public Button m_resumeButton;
        public Button m_exitButton;
        public Button m_replayButton;
        public Button m_optionsButton;

        protected override void Awake()
        {
            base.Awake();
            m_resumeButton.Click(() => model.onResume);
            m_exitButton.Click(() => model.onExit);
            m_replayButton.Click(() => model.onReplay);
            m_optionsButton.Click(() => model.onOptions);
        }

        protected override void Render()
        {
            base.Render();
            // This is assigned on render rather than when the model is set, so a replaced backpack
            // shows after the next render.
            m_backpack.model = model.backpack;
        }
    }
}
