/*
 * Binds a chest screen to its model: the grab button forwards taps to the model's grab callback,
 * and each render hands the model's item collection to a horizontal collection view. The model
 * only holds these two values, set once in its constructor.
 */
using System;
using Assets.game.views.collection;
using DraneTro;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.chest
{
	public class ChestView : UIAnimatedView<IChestModel>
	{
		public CollectionHorizontalItemsView m_items;
        public Button         m_grabButton  = null;


        public Vector3        grabPoint 
        {
            get { return m_grabButton.transform.position; }
        }

        protected override void Awake()
        {
            base.Awake();
            // Passing a lambda means model.onGrab is read only when the lambda runs, not during
            // Awake.
            m_grabButton.Click(() => model.onGrab);
        }

		protected override void Render()
		{
			base.Render();
			m_items.model = model.items;
		}
	}	
	
    public class ChestModel : IChestModel
    {
        public ICollectionViewModel items { get; private set; }
        public Action onGrab       { get; private set; }

        public ChestModel(ICollectionViewModel items, Action onGrab)
        {
            this.items = items;
            this.onGrab = onGrab;
        }
    }	
}
