using DraneTro.Arch.View;
using DraneTro.ViewTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.roulette
{
    /// <summary>
    /// The spin button shows the gold fee, with the ad mark when the spin is paid by an ad.
    /// </summary>
    public class RouletteView : UIView<IRouletteModel>
    {
        public TMP_Text m_fee;
        public GameObject m_adMark;
        public Button m_spinButton;

        protected override void Awake()
        {
            base.Awake();
            m_spinButton.Click(() => model.onSpin);
        }

        protected override void Render()
        {
            base.Render();
            m_fee.text = model.fee.value;
            m_adMark.SetActive(model.byAd.value);
            m_spinButton.interactable = model.canSpin.value;
        }
    }
}
