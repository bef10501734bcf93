/*
 * PvP state machine that is started and stopped and reports its states by name to a listener.
 */
using System;

namespace Assets.game.scenes.pvpGame
{
    public interface IPvpStateMachine
    {
        bool IsTimeAfterEnd { get; }
        void Listen(Action<string> setState);
        void Start();
        void Stop();
    }
}
