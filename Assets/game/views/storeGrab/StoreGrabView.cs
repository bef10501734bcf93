using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.storeGrab
{
    /// <summary>
    /// One award with its icon and amount, a grab button and, for items, a select button.
    /// </summary>
    public sealed class StoreGrabView : UIAnimatedView<IStoreGrabModel>
    {
        public TextMeshProUGUI m_title;
        public TextMeshProUGUI m_amount;
        public Image m_icon;
        public Image m_typeIcon;
        public Button m_grabButton;
        public Button m_selectButton;
        public GameObject m_selected;
        public Transform m_grabPoint;

        /// <summary>
        /// A layout without a grab button claims with its select button, which it always shows.
        /// </summary>
        public bool grabOnSelect => !m_grabButton.gameObject.activeSelf;

        public Vector3 grabPoint => m_grabPoint.position;

        protected override void Awake()
        {
            base.Awake();
            m_grabButton.Click(() => model.onGrab);
            m_selectButton.Click(() => model.onSelect);
        }

        protected override void Render()
        {
            base.Render();
            m_title.text = model.title.value;
            m_amount.text = model.amountText.value;
            m_icon.sprite = model.icon.value;
            m_icon.gameObject.SetActive(m_icon.sprite != null);
            m_typeIcon.sprite = Resources.Load<Sprite>("icons/" + model.typeIconKey.value);
            var select = model.select.value;
            m_selectButton.gameObject.SetActive(grabOnSelect || select == SelectType.Selectable);
            m_selected.SetActive(select == SelectType.Selected);
        }
    }
}
