/*
 * Currency counter model: a key, an observable amount and a click action, plus two settable
 * callbacks that CurrencyView.Simulate calls once per ended particle and once when the run stops.
 */
using System;
using DraneTro.Async;

namespace Assets.game.views.currencies
{
    public class CurrencyModel
    {
        public string key { get; private set; }
        public IAtom<int> value { get; private set; }
        public Action onClick { get; private set; }
        public Action onParticleDestroyed { get; set; }
        public Action onParticlesStop { get; set; }

        public CurrencyModel(string key, IAtom<int> value, Action onClick)
        {
            this.key = key;
            this.value = value;
            this.onClick = onClick;
        }
    }
}
