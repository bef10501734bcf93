/*
 * Immutable HUD model: the chest, gold counter and joystick sub-models plus the jump, pause and
 * settings actions, all fixed at construction and read by GameView.
 */
using System;
using Assets.game.views.currencies;

namespace Assets.game.views.game
{
    public class GameViewModel : IGameViewModel
    {
        public IGameChestViewModel chest { get; private set; }
        public CurrencyModel gold { get; private set; }
        public IGameJoystickViewModel joystick { get; private set; }
        public Action onJump { get; private set; }
        public Action onPause { get; private set; }
        public Action onSettings { get; private set; }

        /// <summary>
        /// No argument is checked; GameView passes each sub-model to its child view unchanged.
        /// </summary>
        public GameViewModel(IGameChestViewModel chest, CurrencyModel gold, IGameJoystickViewModel joystick, Action onJump, Action onPause, Action onSettings)
        {
            this.chest = chest;
            this.gold = gold;
            this.joystick = joystick;
            this.onJump = onJump;
            this.onPause = onPause;
            this.onSettings = onSettings;
        }
    }
}
