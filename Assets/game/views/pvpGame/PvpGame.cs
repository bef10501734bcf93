/*
 * Holds the PvP game screen's data: the joystick model, a status text atom, an atom of other
 * players' progress values and a writable atom for this player's progress, all passed to the
 * constructor.
 */
using System.Collections.Generic;
using Assets.game.views.game;
using DraneTro;
using DraneTro.Async;

namespace Assets.game.views.pvpGame
{
    public class PvpGame : IPvpGame
    {
        public IGameJoystickViewModel joystick { get; private set; }
        private readonly IAtom<List<float>> _progress;
        private readonly IMutableAtom<float> _myProgress;
        /// <summary>
        /// This is the same atom instance as the constructor's myProgress argument, so writes
        /// through it reach whoever supplied it.
        /// </summary>
        public IMutableAtom<float> MyProgress { get; }
        public IAtom<string> status { get; private set; }
        public IAtom<List<float>> Progress { get; protected set; }

        public PvpGame(IGameJoystickViewModel joystick, IAtom<string> status, IAtom<List<float>> progress,
            IMutableAtom<float> myProgress)
        {
            _progress = progress;
            _myProgress = myProgress;
            MyProgress = myProgress;
            Progress = progress;
            this.joystick = joystick;
            this.status = status;
        }
    }
}
