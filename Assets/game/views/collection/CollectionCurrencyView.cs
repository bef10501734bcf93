/*
 * Shows a currency amount by copying the model's already formatted string into the text field on
 * each render.
 */
using DraneTro.Arch.View;
using TMPro;

namespace Assets.game.views.collection
{
    public class CollectionCurrencyView : UIView<ICollectionCurrencyViewModel>
    {
        public TMP_Text m_amount;

        protected override void Render()
        {
            base.Render();
            m_amount.text = model.amount;
        }
    }
}
