/*
 * Collection screen with tab buttons and pages. A tab click writes that button's index into the
 * model's tab atom, and each render shows the page with the same index. Page models are assigned
 * once each time a model is set.
 */
using DraneTro.Arch.View;
using UnityEngine.UI;

namespace Assets.game.views.collection
{
    /// <summary>
    /// One page per tab, in the order knives, characters, boxes; only the chosen tab's page shows.
    /// </summary>
    public class CollectionView : UIView<ICollection>
    {
        public Button[] m_tabs;
        public CollectionHorizontalItemsView[] m_pages;

        protected override void Awake()
        {
            base.Awake();
            for (var i = 0; i < m_tabs.Length; i++)
            {
                // The loop counter is copied because all listeners would otherwise share one
                // variable and each would write m_tabs.Length.
                var tab = i;
                m_tabs[i].onClick.AddListener(() => model.tab.value = tab);
            }
        }

        protected override void DidModelSet()
        {
            base.DidModelSet();
            // Needs at least three pages; the first three receive knives, characters and boxes in
            // that order.
            m_pages[0].model = model.knives;
            m_pages[1].model = model.characters;
            m_pages[2].model = model.boxes;
        }

        protected override void Render()
        {
            base.Render();
            for (var i = 0; i < m_pages.Length; i++)
                m_pages[i].gameObject.SetActive(i == model.tab.value);
        }
    }
}
