/*
 * Shows a bonus reward by setting the image sprite from the model's icon on each render.
 */
using DraneTro.Arch.View;
using UnityEngine.UI;

namespace Assets.game.views.collection
{
    public class CollectionRewardView : UIView<ICollectionBonusViewModel>
    {
        public Image m_icon;

        protected override void Render()
        {
            base.Render();
            m_icon.sprite = model.icon;
        }
    }
}
