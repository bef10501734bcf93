/*
 * Store screen view. On every Render it asks the model's grid to build into m_grid.
 */
using DraneTro.Arch.View;
using UnityEngine;

namespace Assets.game.views.store
{
    public class StoreView : UIView<IStoreModel>
    {
        public Transform m_grid;

        protected override void Render()
        {
            base.Render();
            model.grid.Build(m_grid);
        }
    }
}
