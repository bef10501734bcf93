/*
 * Purchasable store item view. The buy button calls model.Buy, and Render copies the amount and
 * price strings straight from the model.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine.UI;

namespace Assets.game.views.store.items
{
    public class StorePurchaseItemView : UIView<IStorePurchaseModel>
    {
        public TMP_Text m_amount;
        public TMP_Text m_price;
        public Button m_buyButton;

        protected override void Awake()
        {
            base.Awake();
            // The lambda reads model.Buy when it runs, so the click uses the model set at that
            // time.
            m_buyButton.Click(() => model.Buy);
        }

        protected override void Render()
        {
            base.Render();
            m_amount.text = model.amount;
            m_price.text = model.price;
        }
    }
}
