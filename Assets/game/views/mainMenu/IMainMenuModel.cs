/*
 * Main menu model: play and PvP callbacks, an observable counter text, and the PvP lock text and
 * flag.
 */
using System;
using DraneTro.Async;

namespace Assets.game.views.mainMenu
{
    public interface IMainMenuModel
    {
        Action onPlay { get; }
        Action onPvp { get; }
        IAtom<string> pveCounterText { get; }
        IAtom<string> pvpLockText { get; }
        IAtom<bool> pvpLocked { get; }
    }
}
