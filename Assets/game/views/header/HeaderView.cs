/*
 * Drives the screen header. In Awake the back and settings buttons are wired to the model's
 * callbacks. DidModelSet hands each currency counter its own sub-model. SetVisible switches each
 * part's GameObject on or off. Simulate plays a currency animation on both the model and the
 * matching counter.
 */
using System.Linq;
using Assets.game.views.currencies;
using DraneTro.Arch.View;
using DraneTro.ViewTools;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.views.header
{
    /// <summary>
    /// Currency counters with back and settings buttons; each part shows only when the screen asks.
    /// </summary>
    public class HeaderView : UIAnimatedView<HeaderModel>
    {
        public CurrencyView m_gold;
        public CurrencyView m_ticket;
        public CurrencyView m_energy;
        public Button m_backButton;
        public Button m_settingsButton;

        protected override void Awake()
        {
            base.Awake();
            // The lambda reads model.onBack only when it runs, not here in Awake.
            m_backButton.Click(() => model.onBack);
            m_settingsButton.Click(() => model.onSettings);
        }

        protected override void DidModelSet()
        {
            base.DidModelSet();
            m_gold.model = model.gold;
            m_ticket.model = model.ticket;
            m_energy.model = model.energy;
        }

        public void SetVisible(bool back, bool gold, bool ticket, bool energy, bool settings)
        {
            m_backButton.gameObject.SetActive(back);
            m_gold.gameObject.SetActive(gold);
            m_ticket.gameObject.SetActive(ticket);
            m_energy.gameObject.SetActive(energy);
            m_settingsButton.gameObject.SetActive(settings);
        }

        public void Simulate(string currency, int amount, Vector3 point, CurrencyPositionType positionType)
        {
            model.Fly(currency, amount);
            // The model's Fly runs first. First throws when none of the three counters has a key
            // matching currency.
            new[] { m_gold, m_ticket, m_energy }.First(o => o.model.key == currency).Simulate(amount, point, positionType);
        }
    }
}
