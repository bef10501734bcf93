/*
 * Lose-screen model contract: title text, backpack items, and actions for reviving, replaying or
 * quitting.
 */
using System;
using DraneTro.Arch.View;
using DraneTro.Async;

namespace Assets.game.views.gameLose
{
    public interface IGameLose
    {
        IAtom<string> title { get; }
        ICollectionViewModel backpack { get; }
        Action onRevive { get; }
        Action onReplay { get; }
        Action onQuit { get; }
    }
}
