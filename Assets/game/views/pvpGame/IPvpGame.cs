/*
 * PvP match model: joystick input, observable status text, the progress list for all players, and
 * the player's own writable progress.
 */
using System.Collections.Generic;
using Assets.game.views.game;
using DraneTro.Async;

namespace Assets.game.views.pvpGame
{
    public interface IPvpGame
    {
        IGameJoystickViewModel joystick { get; }
        IAtom<string> status { get; }
        IAtom<List<float>> Progress { get; }
        IMutableAtom<float> MyProgress { get; }
    }
}
