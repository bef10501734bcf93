/*
 * In-game chest popup. Each render copies the title atom into its text, and the unlock button runs
 * the model's unlock action. The Show and Hide methods required by IGameChestView come from the
 * animated base view.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine.UI;

namespace Assets.game.views.game
{
    public class GameChestView : UIAnimatedView<IGameChestViewModel>, IGameChestView
    {
        public TMP_Text m_title;
        public Button m_unlockButton;

        protected override void Awake()
        {
            base.Awake();
            m_unlockButton.Click(() => model.onUnlock);
        }

        protected override void Render()
        {
            base.Render();
            m_title.text = model.title.value;
        }
    }
}
