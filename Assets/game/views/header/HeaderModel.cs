/*
 * Header bar model: it builds one counter each for gold, ticket and energy and keeps the back and
 * settings actions. Fly holds back an amount from a shown value, and the particle callbacks run by
 * CurrencyView.Simulate release it again.
 */
using System;
using System.Collections.Generic;
using Assets.game.views.currencies;
using DraneTro.Async;

namespace Assets.game.views.header
{
    /// <summary>
    /// Each counter shows its total less the amount still flying to it: a landed particle brings
    /// back 1 and the end of the flight the rest.
    /// </summary>
    public class HeaderModel
    {
        /// <summary>
        /// Amount still in flight, keyed by currency; Counter fills it, so only the gold, ticket
        /// and energy keys exist.
        /// </summary>
        private readonly Dictionary<string, IMutableAtom<int>> m_flying = new Dictionary<string, IMutableAtom<int>>();

        public CurrencyModel gold { get; private set; }
        public CurrencyModel ticket { get; private set; }
        public CurrencyModel energy { get; private set; }
        public Action onBack { get; private set; }
        public Action onSettings { get; private set; }

        public HeaderModel(IAtom<int> gold, IAtom<int> ticket, IAtom<int> energy, Action onBack, Action onSettings)
        {
            this.gold = Counter("gold", gold);
            this.ticket = Counter("ticket", ticket);
            this.energy = Counter("energy", energy);
            this.onBack = onBack;
            this.onSettings = onSettings;
        }

        public void Fly(string currency, int amount)
        {
            // This replaces any amount still flying instead of adding to it; an unknown key throws
            // KeyNotFoundException.
            m_flying[currency].value = amount;
        }

        private CurrencyModel Counter(string key, IAtom<int> total)
        {
            var flying = m_flying[key] = Atom.Value(0);
            // The counter has no click action. With a total of 120, Fly("gold", 5) shows 115;
            // landed particles raise it step by step, and the stop callback shows 120.
            return new CurrencyModel(key, Atom.Func(() => total.value - flying.value), null)
            {
                // Clamps at zero, so the shown value never exceeds the total even when more
                // particles land than the amount still flying.
                onParticleDestroyed = () => flying.value = Math.Max(flying.value - 1, 0),
                onParticlesStop = () => flying.value = 0
            };
        }
    }
}
