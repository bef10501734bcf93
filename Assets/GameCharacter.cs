/// <summary>
/// Holds the grounded flag that GameControl sets, and asks GameControl to clear it on a jump.
/// </summary>
public class GameCharacter
{
	private readonly GameControl m_game;

	public bool grounded { get; internal set; } = true;

	public GameCharacter(GameControl game)
	{
		m_game = game;
	}

	public void Jump()
	{
		if(grounded) m_game.SetGrounded(false);
	}
}
