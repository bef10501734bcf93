/*
 * Keeps the last control mode and joystick position it was given; each setter overwrites the
 * value, and readers get whatever was set last.
 */
using Assets.game.scenes;
using UnityEngine;

public class GameCharacterControls
{
	public GameControlMode mode     { get; private set; }
	public Vector2         joystick { get; private set; }

	public void UpdateControlMode(GameControlMode mode) => this.mode = mode;

	public void SetPositionJoystick(Vector2 position) => joystick = position;
}
