/*
 * Five named states for a player-versus-player match; their numeric values follow the declared
 * order from zero.
 */
namespace game.scenes.pvpGame
{
    public enum PvPState
    {
        Initialize,
        WaitForPlayers,
        WaitForStart,
        Playing,
        Stop
    }
}
