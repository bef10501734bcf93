/*
 * Relays level reports to listeners. AddCoins, EnterQuery, LeaveQuery and OpenDoor raise their
 * events whenever anyone subscribes; chest events are skipped for unlocked ids; SetGrounded and
 * Kill fire only on a real change. The pause mask gates the level clock in Update. Character is
 * created in Awake, and SetGrounded reads it.
 */
using System;
using System.Collections.Generic;
using Assets._GetOverIt.Content._Programmers.Scripts.Character;
using UnityEngine;

/// <summary>
/// A level's controller: the level's trigger objects report through its methods and the game
/// scene listens to its events.
/// </summary>
public class GameControl : MonoBehaviour
{
	/// <summary>
	/// Bits combine, so several reasons can pause at once, and the clock resumes only once every
	/// bit is cleared.
	/// </summary>
	[Flags]
	public enum PauseMask
	{
		Gameplay = 1,
		Chest    = 2,
		Query    = 4,
		Death    = 8
	}

	public event Action<int, Vector3>    coinsAdded;
	public event Action<bool>            groundedChanged;
	public event Action<int, Chest.Kind> chestOpened;
	public event Action<int, Chest.Kind> chestClosed;
	public event Action<int>             queryOpened;
	public event Action<int>             queryClosed;
	public event Action                  characterDead;
	public event Action                  doorOpened;

	public GameCharacter         Character         { get; private set; }
	public GameCharacterControls CharacterControls { get; } = new GameCharacterControls();
	public float                 time              { get; private set; }
	public CharacterProfile      profile           { get; private set; }

	private PauseMask              m_pause;
	private bool                   m_dead;
	/// <summary>
	/// Filled by UnlockChest, and the set ignores duplicates. An id in here no longer raises
	/// chestOpened or chestClosed.
	/// </summary>
	private readonly HashSet<int>  m_unlockedChests = new HashSet<int>();

	void Awake()
	{
		Character = new GameCharacter(this);
	}

	void Update()
	{
		// Time.deltaTime is added only while the mask is empty, so any pause reason freezes the
		// level time.
		if(m_pause == 0) time += Time.deltaTime;
	}

	/// <summary>
	/// Sets or clears only the given bits. With Chest|Death set, SetPaused(Chest, false) leaves
	/// Death set, so time stays frozen.
	/// </summary>
	public void SetPaused(PauseMask mask, bool paused) => m_pause = paused ? m_pause | mask : m_pause & ~mask;

	public void SetCharacterProfile(CharacterProfile profile) => this.profile = profile;

	public void UnlockChest(int chestId) => m_unlockedChests.Add(chestId);

	public void Revive() => m_dead = false;

	public void AddCoins(int coins, Vector3 screenPoint) => coinsAdded?.Invoke(coins, screenPoint);

	public void SetGrounded(bool grounded)
	{
		// Same-value calls return early, so listeners see only real transitions.
		if(Character.grounded == grounded) return;
		Character.grounded = grounded;
		groundedChanged?.Invoke(grounded);
	}

	public void EnterChest(int id, Chest.Kind kind)
	{
		if(!m_unlockedChests.Contains(id)) chestOpened?.Invoke(id, kind);
	}

	public void LeaveChest(int id, Chest.Kind kind)
	{
		if(!m_unlockedChests.Contains(id)) chestClosed?.Invoke(id, kind);
	}

	public void EnterQuery(int id) => queryOpened?.Invoke(id);

	public void LeaveQuery(int id) => queryClosed?.Invoke(id);

	public void Kill()
	{
		// Repeated kills are ignored; characterDead fires once until Revive clears the flag.
		if(m_dead) return;
		m_dead = true;
		characterDead?.Invoke();
	}

	public void OpenDoor() => doorOpened?.Invoke();
}
