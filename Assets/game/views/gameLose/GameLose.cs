/*
 * Immutable lose-screen model: a title atom, the backpack collection, and revive, replay and quit
 * actions stored as given.
 */
using System;
using DraneTro.Arch.View;
using DraneTro.Async;

namespace Assets.game.views.gameLose
{
    public class GameLose : IGameLose
    {
        public IAtom<string> title { get; private set; }
        public ICollectionViewModel backpack { get; private set; }
        public Action onRevive { get; private set; }
        public Action onReplay { get; private set; }
        public Action onQuit { get; private set; }

        /// <summary>
        /// All five values are set once here; the private setters keep them fixed afterwards.
        /// </summary>
        public GameLose(IAtom<string> title, ICollectionViewModel backpack, Action onRevive, Action onReplay, Action onQuit)
        {
            this.title = title;
            this.backpack = backpack;
            this.onRevive = onRevive;
            this.onReplay = onReplay;
            this.onQuit = onQuit;
        }
    }
}
