/*
 * Set card. The items are handed to the nested horizontal list when the model is set. Each render
 * updates the progress text, shows the grab button only while canGrab is true, and shows the
 * grabbed marker while grabbed is true. The button calls the model's Grab.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.collection
{
    public class SetView : UIView<ISetModel>
    {
        public TMP_Text m_progress;
        public Button m_grabButton;
        public GameObject m_grabbed;
        public CollectionHorizontalItemsView m_items;

        protected override void Awake()
        {
            base.Awake();
            m_grabButton.Click(() => model.Grab);
        }

        protected override void DidModelSet()
        {
            base.DidModelSet();
            m_items.model = model.items;
        }

        protected override void Render()
        {
            base.Render();
            m_progress.text = model.progress;
            m_grabButton.gameObject.SetActive(model.canGrab);
            m_grabbed.SetActive(model.grabbed);
        }
    }
}
