/*
 * No-ads store item view. On each Render it turns its own GameObject on or off from model.visible.
 */
using DraneTro.Arch.View;

namespace Assets.game.views.store.items
{
    public class StoreNoAdsItemView : UIView<IStoreNoAdsModel>
    {
        protected override void Render()
        {
            base.Render();
            gameObject.SetActive(model.visible);
        }
    }
}
