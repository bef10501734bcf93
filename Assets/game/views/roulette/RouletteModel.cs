/*
 * Implements IRouletteModel by holding the atoms and callback given to its constructor. The
 * private setters are never used again, so the shown values change only through the atoms
 * themselves.
 */
using System;
using DraneTro.Async;

namespace Assets.game.views.roulette
{
    public class RouletteModel : IRouletteModel
    {
        public IAtom<string> fee { get; private set; }
        public IAtom<bool> canSpin { get; private set; }
        public IAtom<bool> byAd { get; private set; }
        public Action onSpin { get; private set; }

        /// <summary>
        /// Arguments are stored as given, with no null checks.
        /// </summary>
        public RouletteModel(IAtom<string> fee, IAtom<bool> canSpin, IAtom<bool> byAd, Action onSpin)
        {
            this.fee = fee;
            this.canSpin = canSpin;
            this.byAd = byAd;
            this.onSpin = onSpin;
        }
    }
}
