/*
 * HUD model contract: chest, gold and joystick sub-models, and actions for the jump, pause and
 * settings buttons.
 */
using System;
using Assets.game.views.currencies;

namespace Assets.game.views.game
{
    public interface IGameViewModel
    {
        IGameChestViewModel chest { get; }
        CurrencyModel gold { get; }
        IGameJoystickViewModel joystick { get; }
        Action onJump { get; }
        Action onPause { get; }
        Action onSettings { get; }
    }
}
