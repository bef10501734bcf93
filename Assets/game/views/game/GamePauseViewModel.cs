/*
 * Settable pause model: the backpack collection and the four actions behind the pause buttons.
 */
using System;
using DraneTro.Arch.View;

namespace Assets.game.views.game
{
    public class GamePauseViewModel
    {
        public ICollectionViewModel backpack { get; set; }
        public Action onResume { get; set; }
        public Action onExit { get; set; }
        public Action onReplay { get; set; }
        public Action onOptions { get; set; }
    }
}
