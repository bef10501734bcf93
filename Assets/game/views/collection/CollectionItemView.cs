/*
 * Tile for one collectable. Each render shows its icon, price and requirement text, shows the lock
 * overlay while it is not owned and the active marker while it is active. A tap calls the model's
 * Choose.
 */
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.collection
{
    public class CollectionItemView : UIView<ICollectionKnifeViewModel>
    {
        public Image m_icon;
        public TMP_Text m_price;
        public TMP_Text m_requirement;
        public GameObject m_locked;
        public GameObject m_active;
        public Button m_button;

        protected override void Awake()
        {
            base.Awake();
            m_button.Click(() => model.Choose);
        }

        protected override void Render()
        {
            base.Render();
            m_icon.sprite = model.icon;
            m_price.text = model.price;
            m_requirement.text = model.requirement;
            m_locked.SetActive(!model.owned);
            m_active.SetActive(model.active);
        }
    }
}
