/*
 * Page view whose render lets its collection model build the item views under this transform.
 */
using DraneTro.Arch.View;

namespace Assets.game.views.collection
{
    public class CollectionHorizontalItemsView : UIView<ICollectionViewModel>
    {
        protected override void Render()
        {
            base.Render();
            model.Build(transform);
        }
    }
}
