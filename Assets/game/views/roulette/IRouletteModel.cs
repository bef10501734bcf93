/*
 * Roulette model: observable fee text, the spin and ad flags, and the spin callback.
 */
using System;
using DraneTro.Async;

namespace Assets.game.views.roulette
{
    public interface IRouletteModel
    {
        IAtom<string> fee { get; }
        IAtom<bool> canSpin { get; }
        IAtom<bool> byAd { get; }
        Action onSpin { get; }
    }
}
