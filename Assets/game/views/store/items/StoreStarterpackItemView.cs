/*
 * Starter pack store item view. Render sets its own visibility from the model and fills in the
 * time-left and price text. The buy button calls model.Buy.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine.UI;

namespace Assets.game.views.store.items
{
    public class StoreStarterpackItemView : UIView<IStoreStarterpackModel>
    {
        public TMP_Text m_timeLeft;
        public TMP_Text m_price;
        public Button m_buyButton;

        protected override void Awake()
        {
            base.Awake();
            m_buyButton.Click(() => model.Buy);
        }

        protected override void Render()
        {
            base.Render();
            // The texts below are still set while hidden, so they are current if a later Render
            // shows the item again.
            gameObject.SetActive(model.visible);
            m_timeLeft.text = model.timeLeft;
            m_price.text = model.price;
        }
    }
}
