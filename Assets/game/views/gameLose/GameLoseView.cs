/*
 * Lose popup. Three buttons forward to the model's revive, replay and quit actions. Each render
 * writes the title atom's text and hands the backpack collection to the nested list, which builds
 * the item views.
 */
using Assets.game.views.collection;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine.UI;

namespace Assets.game.views.gameLose
{
    public class GameLoseView : UIAnimatedView<IGameLose>
    {
        public TMP_Text m_title;
        public CollectionHorizontalItemsView m_backpack;
        public Button m_reviveButton;
        public Button m_replayButton;
        public Button m_quitButton;

        protected override void Awake()
        {
            base.Awake();
            m_reviveButton.Click(() => model.onRevive);
            m_replayButton.Click(() => model.onReplay);
            m_quitButton.Click(() => model.onQuit);
        }

        protected override void Render()
        {
            base.Render();
            m_title.text = model.title.value;
            m_backpack.model = model.backpack;
        }
    }
}
