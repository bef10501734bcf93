/*
 * Opponent-search model. onCancel is the callback for leaving the search.
 */
using System;

namespace Assets.game.views.pvpSearchOpponent
{
    public interface IPvpSearchOpponent
    {
        Action onCancel { get; }
    }
}
