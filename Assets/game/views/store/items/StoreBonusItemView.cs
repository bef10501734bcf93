using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine.UI;

namespace Assets.game.views.store.items
{
    /// <summary>
    /// The open button works only while the bonus is ready; until then the time left is shown.
    /// </summary>
    public class StoreBonusItemView : UIView<IStoreBonusModel>
    {
        public TMP_Text m_time;
        public Button m_openButton;

        protected override void Awake()
        {
            base.Awake();
            m_openButton.Click(() => model.Open);
        }

        protected override void Render()
        {
            base.Render();
            m_openButton.interactable = model.isReady;
            m_time.text = model.isReady ? string.Empty : model.time;
        }
    }
}
