/*
 * Joystick model wrapping the callback that receives the stick position, with each axis between -1
 * and 1.
 */
using System;
using UnityEngine;

namespace Assets.game.views.game
{
    public class GameJoystickViewModel : IGameJoystickViewModel
    {
        public Action<Vector2> onPosition { get; private set; }

        public GameJoystickViewModel(Action<Vector2> onPosition)
        {
            this.onPosition = onPosition;
        }
    }
}
