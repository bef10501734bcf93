/*
 * Chest model: observable title text and the action run on unlock.
 */
using System;
using DraneTro.Async;

namespace Assets.game.views.game
{
    public interface IGameChestViewModel
    {
        IAtom<string> title { get; }
        Action onUnlock { get; }
    }
}
