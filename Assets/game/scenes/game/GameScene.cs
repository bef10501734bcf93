/*
 * Abstract base for scenes that run a level. Load starts LoadInternal as a coroutine and returns
 * the token's future; the base version finds the GameControl and completes the token, and
 * LoadLevel loads a Unity scene with progress reports. RegisterGameCallbacks then routes the
 * GameControl events to virtual handlers, and SetCharacterProfile applies the account's active
 * items and the control mode. Gold, tickets and collected awards build up in atoms, and GetAwards
 * and CreateBackpack turn them into the reward list.
 */
using System.Collections;
using System.Linq;
using Assets._GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.logic.account;
using Assets.game.logic.itemRepo;
using Assets.game.logic.levelsRepo;
using Assets.game.model.shared.award;
using Assets.game.scenes.collection;
using Assets.game.views.game;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.resources;
using DraneTro.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.game.scenes.game
{
	/// <summary>
	/// Base of a level scene: loads the level, routes its GameControl's events to the On...
	/// handlers and keeps what the run collected until the result grants it.
	/// </summary>
	internal abstract class GameScene : SceneBase
	{
		/// <summary>
		/// PlayerPrefs key for the chosen GameControlMode, stored as its int value.
		/// </summary>
		public const string PREFS_CONTROL_MODE_KEY = "game_control_type";

		protected readonly LevelsRepo               m_levelsRepo  = Locator.Resolve<LevelsRepo>();
		protected readonly IAccount                 m_account     = Locator.Resolve<IAccount>();
		private readonly ItemRepo                   m_itemRepo    = Locator.Resolve<ItemRepo>();
		private readonly ResourcesService           m_resources   = Locator.Resolve<ResourcesService>();
		/// <summary>
		/// Totals for this run; GetAwards reads them.
		/// </summary>
		protected readonly IMutableAtom<int>        m_totalGold   = Atom.Value(0);
		protected readonly IMutableAtom<int>        m_totalTicket = Atom.Value(0);
		protected readonly IMutableAtom<AwardDef[]> m_backpack    = Atom.Value(new AwardDef[0]);

		protected GameControl m_game;

		/// <summary>
		/// Read from PlayerPrefs on each access; when the key was never set, Joystick is used.
		/// </summary>
		protected GameControlMode gameControlMode => (GameControlMode)PlayerPrefs.GetInt(PREFS_CONTROL_MODE_KEY, (int)GameControlMode.Joystick);

		public Future Load(ProgressHandler progress)
		{
			var token = new SceneLoadToken();
			// The returned future completes only when the coroutine calls token.Complete.
			Engine.StartCoroutine(LoadInternal(progress, token));
			return token.future;
		}

		protected virtual IEnumerator LoadInternal(ProgressHandler progress, SceneLoadToken token)
		{
			// m_game stays null if the scene has no GameControl; RegisterGameCallbacks,
			// SetCharacterProfile and the joystick need it set.
			m_game = Object.FindObjectOfType<GameControl>();
			token.Complete();
			yield break;
		}

		protected IEnumerator LoadLevel(ProgressHandler progress, string sceneName)
		{
			var op = SceneManager.LoadSceneAsync(sceneName);
			// Progress is reported once per frame while loading; there is no call after isDone, so
			// the handler's last value can be below 1.
			while(!op.isDone)
			{
				progress(op.progress, null);
				yield return null;
			}
		}

		/// <summary>
		/// Each call adds another subscription, so call it once per GameControl.
		/// </summary>
		protected void RegisterGameCallbacks()
		{
			m_game.coinsAdded      += OnGameCoinsAdded;
			m_game.groundedChanged += OnCharacterGroundedChanged;
			m_game.chestOpened     += OnGameChestOpened;
			m_game.chestClosed     += OnGameChestClosed;
			m_game.queryOpened     += OnGameQueryOpened;
			m_game.queryClosed     += OnGameQueryClosed;
			m_game.characterDead   += OnCharacterDead;
			m_game.doorOpened      += OnGameDoorOpened;
		}

		/// <summary>
		/// Uses the account's active character, knife and box values at the moment of the call.
		/// </summary>
		protected void SetCharacterProfile()
		{
			m_game.SetCharacterProfile(new CharacterProfile(m_account.activeCharacter.value, m_account.activeKnife.value, m_account.activeBox.value));
			m_game.CharacterControls.UpdateControlMode(gameControlMode);
		}

		protected IGameJoystickViewModel CreateJoystick()
		{
			return new GameJoystickViewModel(position => m_game.CharacterControls.SetPositionJoystick(position));
		}

		protected AwardDef[] GetAwards()
		{
			// Example: 120 gold, 0 tickets and one knife in the backpack give [gold 120, knife]; a
			// currency with a total of zero is dropped.
			return new[] { AwardDef.NewGoldAward(m_totalGold.value), AwardDef.NewTicketAward(m_totalTicket.value) }
				.Where(award => award.amount > 0).Concat(m_backpack.value).ToArray();
		}

		protected ICollectionViewModel CreateBackpack()
		{
			// The items are rebuilt from GetAwards each time the function is evaluated.
			return new CollectionViewModel(() => GetAwards().Select(CreateItem).ToArray(), CollectionItemViewResolver.Instance);
		}

		protected IHasKey CreateItem(AwardDef award)
		{
			// Gold and tickets become amount entries; any other type is looked up in the item repo
			// for its icon.
			if(award.type == AwardType.Gold || award.type == AwardType.Ticket) return new GameCurrencyItemModel(award);
			return new GameRewardItemModel(award, m_resources.LoadSprite(m_itemRepo.GetItem(award).icon));
		}

		/// <summary>
		/// Reapplies the mode currently stored in PlayerPrefs to the character controls.
		/// </summary>
		protected virtual void OnControlModeUpdated()
		{
			m_game.CharacterControls.UpdateControlMode(gameControlMode);
		}

		/// <summary>
		/// The base ignores screenPoint and only adds the coins to the gold total.
		/// </summary>
		protected virtual void OnGameCoinsAdded(int coins, Vector3 screenPoint)
		{
			m_totalGold.value += coins;
		}

		/// <summary>
		/// These handlers do nothing unless a subclass overrides them.
		/// </summary>
		protected virtual void OnCharacterGroundedChanged(bool grounded) {}
		protected virtual void OnGameChestOpened(int id, Chest.Kind type) {}
		protected virtual void OnGameChestClosed(int id, Chest.Kind type) {}
		protected virtual void OnGameQueryOpened(int id) {}
		protected virtual void OnGameQueryClosed(int id) {}
		protected virtual void OnCharacterDead() {}
		protected virtual void OnGameDoorOpened() {}
	}
}
