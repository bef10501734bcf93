/*
 * Joystick model: a callback that receives each new scaled stick position.
 */
using System;
using UnityEngine;

namespace Assets.game.views.game
{
    public interface IGameJoystickViewModel
    {
        Action<Vector2> onPosition { get; }
    }
}
