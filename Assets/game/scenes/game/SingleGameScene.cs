/*
 * Runs one level from loading to completion. Loading starts the chapter theme, builds the game,
 * pause and lose views from their models, loads the level scene and then hooks into game events
 * through the base GameScene overrides. Pausing passes separate masks (Gameplay, Chest, Query,
 * Death), so each reason sets and clears its own pause. Query events that arrive before the
 * control mode is settled are queued in m_pendingQueries and flushed once it is. Chest and query
 * prompts close after a one-second timer, and an open that arrives before the timer fires cancels
 * it instead of re-showing the view.
 */
using System;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Unity;
using Assets.game.logic.ads;
using Assets.game.logic.account;
using Assets.game.logic.dropSystem;
using Assets.game.logic.rateUs;
using Assets.game.logic.analytics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.game.model.levels;
using Assets.game.model.shared.award;
using Assets.game.scenes.collection;
using Assets.game.views.chest;
using Assets.game.views.currencies;
using Assets.game.views.game;
using Assets.game.views.gameLose;
using DraneTro.Localization;
using UnityEngine;

namespace Assets.game.scenes.game
{
	internal class SingleGameScene : GameScene
	{
		private static int s_TotalStartedLevelsPerSession;

		/// <summary>
		/// Chooses which wording ShowBackpackLoseAlert uses when leaving the level would lose the
		/// collected gold, tickets or backpack items.
		/// </summary>
		private enum BackbackLoseType
		{
			Quit,
			Replay
		}

		private readonly IMutableAtom<Chest.Kind> m_chestType;
		/// <summary>
		/// Recomputed from m_chestType, so the chest prompt's title follows whichever chest kind
		/// was opened last.
		/// </summary>
		private readonly IAtom<string> m_chestTitle;
		private readonly SingleGameBundle    m_bundle;

		protected GameView          m_gameView;
		protected GamePauseView     m_gamePauseView;
		protected GameLoseView      m_loseView;
		protected ChestView         m_chestView;

		/// <summary>
		/// Pending one-second hide of the query prompt; non-null only while a close is waiting to
		/// take effect.
		/// </summary>
		private Timer               m_queryHideTimer;
		/// <summary>
		/// Set by OnGameChestOpened and read with .Value in the unlock chains, which then reset it
		/// to null.
		/// </summary>
		private int?                m_lastChestId;
		private Timer               m_chestHideTimer;
		/// <summary>
		/// Gold shown on the counter, which lags behind m_totalGold while coin particles are still
		/// flying.
		/// </summary>
		private IMutableAtom<int>   m_visibleGold;

		protected DraneTro.Audio.AudioPlayer m_theme;

		private readonly RateUs     m_rateUs         = Locator.Resolve<RateUs>();
		private readonly IAnalytics m_analytics      = Locator.Resolve<IAnalytics>();
		private readonly Ads        m_ads            = Locator.Resolve<Ads>();
		private readonly IAwardBuilder m_awardBuilder  = Locator.Resolve<IAwardBuilder>();
		private readonly AppSettings _appSettings    = Locator.Resolve<AppSettings>();

		/// <summary>
		/// Non-null until loading flushes it; after that InvokeGameQuery runs actions at once
		/// instead of queuing them.
		/// </summary>
		private List<Action> m_pendingQueries = new List<Action>();

		public SingleGameScene(SingleGameBundle bundle)
		{
			m_bundle = bundle;

			m_visibleGold = Atom.Value(0);

			m_chestType  = Atom.Value(Chest.Kind.Wooden);
			m_chestTitle = Atom.Func(()  => Localization.Localize(m_chestType.value == Chest.Kind.Golden ? "GAME_GOLDEN_CHEST_TITLE" : "GAME_WOODEN_CHEST_TITLE"));
		}

		/// <summary>
		/// Views are created before the level scene loads. RegisterGameCallbacks runs only after
		/// the base load, so game events start once the level exists.
		/// </summary>
		protected override IEnumerator LoadInternal(ProgressHandler progress, SceneLoadToken token)
		{
			var chapter = m_levelsRepo.GetChapter(m_bundle.levelDef);
			var theme = chapter.audio;
            if(theme != null) {
                m_theme = DraneTro.Audio.Audio.GetPlayer(theme);
                m_theme.Play();
            }

            var gameModel = CreateGameModel();
			m_gameView = UIViews.Resolve<GameView, IGameViewModel>(Defines.UI.Game, gameModel);
			// The chest prompt stays hidden until OnGameChestOpened shows it.
			m_gameView.chest.Hide();

			var gamePauseModel = CreateGamePauseModel();
			m_gamePauseView = UIViews.Resolve<GamePauseView, GamePauseViewModel>(Defines.UI.GamePause, gamePauseModel);

			var loseModel = CreateGameLoseModel();
            m_loseView = UIViews.Resolve<GameLoseView, IGameLose>(Defines.UI.GameLose, loseModel);

			m_gameView.Show();
			m_gameView.gold.Show();

			yield return LoadLevel(progress, m_bundle.levelDef.scene);
			yield return base.LoadInternal(progress, token);

			RegisterGameCallbacks();
			SetCharacterProfile();

			// Runs queued query actions in arrival order, then sets the list to null so later
			// queries run directly. It also reports a first start or a restart, depending on
			// whether the account already holds data for this level.
			Action stopQueriesPending = () => 
			{
				m_pendingQueries.ForEach(a => a());
				m_pendingQueries = null;

				if(m_account.GetDataForLevel(m_bundle.levelDef.key) == null) {
					m_analytics.LevelStart(m_bundle.levelDef.key);
				}
				else {
					m_analytics.LevelRestart(m_bundle.levelDef.key);
				}
			};

			// With no saved control mode, gameplay stays paused and queries stay queued until the
			// player picks one. After that pick, the finger-move tutorial is shown.
			if(!PlayerPrefs.HasKey(PREFS_CONTROL_MODE_KEY)) 
			{
				m_game.SetPaused(GameControl.PauseMask.Gameplay, true);

				router.OpenChooseGameControl().Then(() =>
				{
					m_game.SetPaused(GameControl.PauseMask.Gameplay, false);
					OnControlModeUpdated();

					stopQueriesPending();

					m_gameView.SetTutorialMoveFingerActive(true);
				});
			} else
			{
				OnControlModeUpdated();

				stopQueriesPending();
			}

			// Fraction of the two-star time left. For example, with timeForTwoStars 60 and time
			// 15, it gives 45/60 = 0.75; from 60 seconds on, it is clamped to 0.
			m_gameView.SetTime(() =>
			{
				float allowedSeconds = m_bundle.levelDef.timeForTwoStars;
				var remainSeconds  = Math.Max(0f, allowedSeconds - m_game.time);

				return remainSeconds/allowedSeconds;
			});

			m_gameView.SetStars(() => GetCurrentStarsCount());
		}

		/// <summary>
		/// Disposing the hide timers first keeps their delayed callbacks from touching views that
		/// are being dropped.
		/// </summary>
		protected override void OnDrop()
         {
            base.OnDrop();
            if(m_theme != null) m_theme.Stop();
			if(m_queryHideTimer != null)
				m_queryHideTimer.Dispose();
			if(m_chestHideTimer != null)
				m_chestHideTimer.Dispose();

			if(m_gameView != null)
			{
				m_gameView.query.Hide();
				m_gameView.chest.Hide();
			}

            m_gameView            .HideAndDrop();
			m_gamePauseView       .HideAndDrop();
			m_loseView            .HideAndDrop();
			m_chestView           .HideAndDrop();
		}

        protected override void OnPause()
        {
            base.OnPause();

			// m_game is null until loading has registered the level, so views are only hidden once
			// a game exists.
			if(m_game != null)
			{
				m_gameView      .Hide();
				m_gamePauseView .Hide();
			}
        }

        protected override void OnResume()
        {
            base.OnResume();

			// Coming back shows the pause menu, so play does not continue until the player
			// resumes.
			if(m_game != null)
			{
				m_gameView.Show();
				PauseGame();
			}
        }

        /// <summary>
        /// Asks for confirmation, and only the positive button leaves for the home screen; the game
        /// itself is not paused while the alert is open.
        /// </summary>
        protected override void OnBack()
        {
            if(m_game != null)
            {
                var title   = Localization.Localize("QUIT_GAME_TITLE");
                var message = Localization.Localize("QUIT_GAME_MESSAGE");
                var yes     = Localization.Localize("QUIT_GAME_OK");
                var no      = Localization.Localize("QUIT_GAME_NO");

                router.Alert(title, message, true, yes, no).Then(button => 
                {
                    if(button == AlertButton.Positive) {
                        router.OpenHome();
                    }
                });
            }
        }
		/// <summary>
		/// 遊戲暫停
		/// </summary>
		private void PauseGame(bool showUI = true)
		{
			if(showUI)
			{
				Locator.Resolve<IAnalytics>().TrackScreenOpen("PauseScreen");
				m_gamePauseView.Show();
			}

			m_game.SetPaused(GameControl.PauseMask.Gameplay, true);
		}
		/// <summary>
		/// 繼續遊戲
		/// </summary>
		private void ResumeGame()
		{
			m_gamePauseView.Hide();
			// Clears only the Gameplay mask, so a chest, query or death pause that is still set
			// keeps the game stopped.
			m_game.SetPaused(GameControl.PauseMask.Gameplay, false);

			SetCharacterProfile();
		}
		/// <summary>
		/// Opens the current chest after a rewarded ad. If the ad is cancelled, the chain stops
		/// before any award is given and the chest prompt stays up.
		/// </summary>
		private void UnlockChest()
		{
			// Cancels a pending chest-prompt hide, so the prompt is not closed while the ad runs.
			UpdateTimer(ref m_chestHideTimer, null);

			Future.Value()
			.Then(() => m_ads.ShowChestRewarded())
			.Then(() =>
			{
				if(m_chestType.value == Chest.Kind.Golden)
				{
					m_analytics.WatchGoldenChestRewardedAd(m_bundle.levelDef.key);
				} else
				{
					m_analytics.WatchWoodenChestRewardedAd(m_bundle.levelDef.key);
				}
			})
			.Then(() =>
			{
				var awardName  = m_chestType.value == Chest.Kind.Golden ? Defines.Drops.GoldenChest : Defines.Drops.WoodenChest;
				return Future.Value(m_awardBuilder.BuildAward(awardName));
			})
			.Then(award =>
			{
				// Tickets and gold go straight to their totals; any other award is added to the
				// backpack. Union also drops an award that is already in the backpack under its
				// equality.
				switch(award.type)
				{
					case AwardType.Ticket : m_totalTicket.value += award.amount; break;
					case AwardType.Gold   : m_totalGold.value   += award.amount; break;
					default               : m_backpack.value     = m_backpack.value.Union(new [] {award}).ToArray(); break;
				}

				// Closing the reward view flies award.amount coins from the grab point to the
				// counter and then drops the view. It clears the Chest pause, and the null check
				// keeps a second close from running this again.
				m_chestView = UIViews.Resolve<ChestView, IChestModel>(Defines.UI.Chest, new ChestModel(new CollectionViewModel(()=> new []{CreateItem(award)}, CollectionItemViewResolver.Instance), ()=>
				{
					if (m_chestView != null)
					{
						m_gameView.gold.Simulate(award.amount, m_chestView.grabPoint, CurrencyPositionType.Legacy);

						m_chestView.HideAndDrop();
						m_chestView = null;

						m_game.SetPaused(GameControl.PauseMask.Chest, false);
					}
				}));
				Locator.Resolve<IAnalytics>().TrackScreenOpen("RewardInRaceScreen");
				m_chestView.Show();
			})
			.Then(() =>
			{
				// Reports the unlock for the chest whose id OnGameChestOpened stored, then clears
				// it.
				m_game.UnlockChest(m_lastChestId.Value);
				m_lastChestId = null;
			})
			.Then(() => m_gameView.chest.Hide())
			.Catch<OperationCanceledException>(ex => { });
		}
		/// <summary>
		/// 創建箱子
		/// </summary>
		private IGameChestViewModel CreateChest()
		{
			// In no-ad mode the chest opens through UnlockChestWithoutAd, which grants the same award
			// without showing a rewarded ad.
			if (UE.ASDK.instance.check_isNoAd()) return new GameChestViewModel(m_chestTitle, UnlockChestWithoutAd);
			// Every chest prompt gets the shared title atom, so its text changes with m_chestType.
			return new GameChestViewModel(m_chestTitle, UnlockChest);
		}
		/// <summary>
		/// 遊戲暫停的model
		/// </summary>
		private GamePauseViewModel CreateGamePauseModel()
		{
			var model = new GamePauseViewModel();
			// The pause menu shows what would be lost by quitting or replaying.
			model.backpack = CreateBackpack();
			model.onResume = () => ResumeGame();
			// Quitting from pause warns about the backpack first, and only records the quit and
			// goes home if the player confirms.
			model.onExit   = () =>
			{
				ShowBackpackLoseAlert(BackbackLoseType.Quit, () =>
				{
					m_analytics.LevelQuit(m_bundle.levelDef.key);
					m_analytics.TrackScreenOpen("LoadPauseToMainScreen");

					return router.OpenHome();
				});
			};
			// Replay shows an interstitial, and a cancelled ad is swallowed. WhenComplete then
			// records the quit and reloads the playground with the same bundle, whether the ad
			// showed or not.
			model.onReplay = () =>
			{
				ShowBackpackLoseAlert(BackbackLoseType.Replay, () =>
				{
					return Future.Value()
					.Then   (()    => m_ads.ShowGameInterstitial())
					.Then   (()    => m_analytics.WatchInterstitialAd("pause_replay"))
					.Catch  <OperationCanceledException>(ex => { })
					.WhenComplete(() => m_analytics.LevelQuit(m_bundle.levelDef.key))
					.WhenComplete(() => router.OpenPlayground(m_bundle));
				});
			};
			// After changing controls, the finger tutorial is shown again only when finger mode
			// was chosen.
			model.onOptions = () =>
			{
				router.OpenChooseGameControl().Then(() =>
				{
					OnControlModeUpdated();

					if (gameControlMode == GameControlMode.Finger)
					{
						m_gameView.SetTutorialMoveFingerActive(true);
					}
				});
			};
			return model;
		}

		/// <summary>
		/// 遊戲結束的model
		/// </summary>
		private IGameLose CreateGameLoseModel()
		{
			// The lose screen's callbacks are, in order: revive after a rewarded ad, replay, and
			// quit. Replay and quit both pass through the backpack-loss alert.
			return new GameLose(
				Atom.Func(() => Localization.Localize("GAMERESULT_LEVEL_NUM", "level", m_bundle.levelNum)),
				CreateBackpack(), 
                () => {
                    // Revives only after the rewarded ad completes, then clears the Death pause
                    // and hides the lose screen. InvalidOperationException and cancellation are
                    // swallowed, which leaves the lose screen up.
                    Future.Value()
                    .Then   (()    => m_ads.ShowGameReliveRewarded())
                    .Then   (()    => {
                        m_game.Revive();
                        m_game.SetPaused(GameControl.PauseMask.Death, false);
                        m_loseView.Hide();
                    })
                    .Then   (()    => m_analytics.WatchGameReliveRewardedAd(m_bundle.levelDef.key))
                    .Catch  <InvalidOperationException>(ex => { })
                    .Catch  <OperationCanceledException>(ex => { });
                },
                () => {
                    ShowBackpackLoseAlert(BackbackLoseType.Replay, () =>
                    {
                        return Future.Value()
                        .Then   (()    => m_ads.ShowGameInterstitial())
                        .Then   (()    => m_analytics.WatchInterstitialAd("lose_replay"))
                        .Catch  <OperationCanceledException>(ex => { })
                        .WhenComplete(() => router.OpenPlayground(m_bundle));
                    });
                },
                () => {
                    ShowBackpackLoseAlert(BackbackLoseType.Quit, () =>
                    {
                        return Future.Value()
                        .Then   (()    => m_ads.ShowGameInterstitial())
                        .Then   (()    => m_analytics.WatchInterstitialAd("lose_quit"))
                        .Catch  <OperationCanceledException>(ex => { })
                        .WhenComplete(() => router.OpenHome());
                    });
                }
            );
		}
		/// <summary>
		/// 遊戲運行中的model
		/// </summary>
		private IGameViewModel CreateGameModel()
		{
			var chest   = CreateChest();
			var joystic = CreateJoystick();

			var goldModel = new CurrencyModel("gold_pack", m_visibleGold, null);
            // Each landed particle adds one to the visible gold, capped at the real total. For
            // example, with total 10 and visible 9, one particle gives 10 and the next stays at
            // 10. When the particles stop, the counter snaps to the total.
            goldModel.onParticleDestroyed = () => m_visibleGold.value = Mathf.Min(m_visibleGold.value+1, m_totalGold.value);
            goldModel.onParticlesStop = () => m_visibleGold.value = m_totalGold.value;
			// The last two callbacks both open the pause menu.
			return new GameViewModel(chest, goldModel, joystic, () => m_game.Character.Jump(), () => PauseGame(), () => PauseGame());
		}
		
		private Future ShowBackpackLoseAlert(BackbackLoseType type, Func<Future> callback)
		{
            // With no gold, no tickets and an empty backpack there is nothing to lose, so the
            // action runs without an alert.
            if(m_totalGold.value == 0 && m_totalTicket.value == 0 && !m_backpack.value.Any()) return callback();

			var replay = type == BackbackLoseType.Replay;
			var title = StaticImport.L(replay ? "GAMEBACKPACKREPLAY_TITLE" : "GAMEBACKPACKLOSE_TITLE");
			var desc  = StaticImport.L(replay ? "GAMEBACKPACKREPLAY_DESC" : "GAMEBACKPACKLOSE_DESC");
			var ok    = StaticImport.L(replay ? "GAMEBACKPACKREPLAY_OK" : "GAMEBACKPACKLOSE_OK");
			var no    = StaticImport.L(replay ? "GAMEBACKPACKREPLAY_NO" : "GAMEBACKPACKLOSE_NO");

			return router.Alert(title, desc, true, ok, no).Then(button =>
			{
				// Declining resolves with an empty future, so the caller's chain finishes without
				// leaving the level.
				if(button != AlertButton.Positive) return Future.Value();

				return callback();
			});
		}

		protected override void OnControlModeUpdated()
		{
			base.OnControlModeUpdated();
			// The on-screen joystick is visible only in joystick mode.
			m_gameView.joystick.SetVisible(gameControlMode == GameControlMode.Joystick);
		}

		/// <summary>
		/// Starts the coin animation from where the coins were picked up, before the base class
		/// handles them.
		/// </summary>
		protected override void OnGameCoinsAdded(int coins, Vector3 screenPoint)
		{
			m_gameView.gold.Simulate(coins, screenPoint, CurrencyPositionType.ScreenPoint);
			base.OnGameCoinsAdded(coins, screenPoint);
		}

		protected override void OnCharacterGroundedChanged(bool grounded)
		{
			base.OnCharacterGroundedChanged(grounded);
			// Jumping is enabled only while the character is grounded. The first time it leaves
			// the ground, the finger tutorial is dismissed.
			m_gameView.SetCanJump(grounded);

			if (!grounded && m_gameView.isTutorialMoveFingerActive)
			{
				m_gameView.SetTutorialMoveFingerActive(false);
			}
		}

		protected override void OnGameDoorOpened()
		{
			base.OnGameDoorOpened();

			// Stars and seconds are measured at the moment the door opens; seconds are truncated
			// to a whole number.
			var newStarsCount = GetCurrentStarsCount();
			var newSeconds    = (int)m_game.time;

			//本關有無打過
			var levelData = m_account.GetDataForLevel(m_bundle.levelDef.key);
			var isLevelAlreadyComplete = levelData != null;
			var oldStarsCount          = levelData != null ? levelData.stars   : 0;
			// int.MaxValue as the old time makes any time count as better on a first completion.
			var oldSeconds             = levelData != null ? levelData.seconds : int.MaxValue;

			// Saves on a first completion, a faster time or more stars, keeping the best of each.
			// For example, an old record of 2 stars in 50s and a new run of 3 stars in 70s saves 3
			// stars and 50s.
			if(levelData == null || newSeconds < oldSeconds || newStarsCount > oldStarsCount)
			{
				m_rateUs.OnNewLevelComplete();
				m_account.SaveDataForLevel(
					m_bundle.levelDef.key, new LevelData(){ stars = Math.Max(newStarsCount, oldStarsCount), seconds = Mathf.Min(newSeconds, oldSeconds) }
				);
			}

			//新關卡解鎖
			var nextLevel = m_levelsRepo.GetNextLevelInChapter(m_bundle.levelDef);
			// Unlocks the next level of this chapter. On the chapter's last level, and only in
			// auto-unlock mode, it unlocks the next chapter and that chapter's first level
			// instead.
			if(nextLevel != null) 
			{
				m_account.AddLevel(nextLevel.key);
			} else
			if(MissionMapUnlockModeExtension.IsAutoUnlock(_appSettings.missionMapUnlockMode))
			{
				var currentChapter  = m_levelsRepo.GetChapter(m_bundle.levelDef);
				var nextChapter     = m_levelsRepo.GetNextChapter(currentChapter);
				if(nextChapter != null) 
				{
					m_account.AddChapter(nextChapter.key);

					var nextChapterFirstLevel = nextChapter.levels[0];
					m_account.AddLevel(nextChapterFirstLevel.key);
				}
			}
			var currChapter     = m_levelsRepo.GetChapter(m_bundle.levelDef);
			var currPrevChapter = m_levelsRepo.GetPrevChapter(currChapter);
			// The result screen's double-award ad is suppressed on a first completion of a level
			// in the first chapter, which has no previous chapter.
			var forceNoGameDoubleAd = !isLevelAlreadyComplete && currPrevChapter == null;

			//完結遊戲
			var bundle = new GameResultBundle
			{
				levelNum           = m_bundle.levelNum,
				levelDef           = m_bundle.levelDef,
				oldStars           = oldStarsCount,
				newStars           = newStarsCount,
				awards             = GetAwards(),
                forceNoGameDoubleAd= forceNoGameDoubleAd
			};

			// The result screen opens one second after the door, while the analytics below are
			// sent at once.
			Timer.Delayed(1f, () => router.OpenGameResult(bundle));

			if(isLevelAlreadyComplete)
			{
				m_analytics.LevelRecompleted(m_bundle.levelDef.key);
			} else
			{
				m_analytics.LevelCompleted(m_bundle.levelDef.key);
			}
		}

		protected override void OnGameChestOpened(int id, Chest.Kind type)
		{
			base.OnGameChestOpened(id, type);

			// The game stays paused under the Chest mask until the reward view closes or the
			// chest-closed timer fires.
			m_game.SetPaused(GameControl.PauseMask.Chest, true);

			m_lastChestId    = id;
			m_chestType.value= type;

			// If a close was pending, cancelling its timer keeps the prompt already on screen;
			// otherwise the prompt is shown.
			ShowView(m_gameView.chest, ref m_chestHideTimer);
		}

		protected override void OnGameChestClosed(int id, Chest.Kind chestType)
		{
			base.OnGameChestClosed(id, chestType);

			// Replaces any earlier pending close. After one second it clears the Chest pause and
			// hides the prompt, unless a chest opens again first.
			UpdateTimer(ref m_chestHideTimer, Timer.Delayed(1f, () => 
			{
				m_game.SetPaused(GameControl.PauseMask.Chest, false);
				m_gameView.chest.Hide();
				m_chestHideTimer = null;
			}));
		}

		protected override void OnGameQueryOpened(int id)
		{
			base.OnGameQueryOpened(id);

			// Queued until loading finishes. If a close is pending, the prompt is already visible,
			// so only the timer is cancelled.
			InvokeGameQuery(() =>
			{
				m_game.SetPaused(GameControl.PauseMask.Query, true);

				if (m_queryHideTimer != null)
				{
					m_queryHideTimer.Dispose();
					m_queryHideTimer = null;
				} else
				{
					m_gameView.query.Show(id);
				}
			});
		}

		protected override void OnGameQueryClosed(int id)
		{
			base.OnGameQueryClosed(id);

			InvokeGameQuery(() =>
			{
				if(m_queryHideTimer != null)
					m_queryHideTimer.Dispose();

				// Disposing an earlier timer first means only the latest close hides the prompt
				// one second later.
				m_queryHideTimer = Timer.Delayed(1f, ()=> 
				{
					m_game.SetPaused(GameControl.PauseMask.Query, false);
					m_gameView.query.Hide();
					m_queryHideTimer = null;
				});
			});
		}

		protected override void OnCharacterDead()
		{
			base.OnCharacterDead();

			// Stops gameplay under the Death mask; the revive path clears it.
			m_game.SetPaused(GameControl.PauseMask.Death, true);
			m_analytics.LevelFail(m_bundle.levelDef.key);
			
			// The lose screen appears two seconds after death.
			Timer.Delayed(2f, () =>
			{
				m_loseView.Show();
			});
		}

		private int GetCurrentStarsCount()
		{
			// For example, with timeForThreeStars 30 and timeForTwoStars 60, times of 25, 45 and
			// 60 give 3, 2 and 1 stars.
			return m_game.time < m_bundle.levelDef.timeForThreeStars ? 3 : m_game.time < m_bundle.levelDef.timeForTwoStars ? 2 : 1;
		}

		private void InvokeGameQuery(Action action)
		{
			// Runs the action at once after the queue is flushed, and queues it before that.
			if(m_pendingQueries == null) action.Invoke();
			else m_pendingQueries.Add(action);
		}

		private static void UpdateTimer(ref Timer timer, Timer newTimer)
		{
			// Disposes the old timer before replacing it, so at most one hide is pending per slot;
			// passing null just cancels.
			if(timer != null) timer.Dispose();

			timer = newTimer;
		}

		private static void ShowView(IGameChestView view, ref Timer closingTimer)
		{
			// A pending close timer means the view is still showing, so cancelling the timer is
			// enough.
			if (closingTimer != null)
			{
				closingTimer.Dispose();
				closingTimer = null;
			} else
			{
				view.Show();
			}
		}

        /// <summary>
        /// Follows the same steps as UnlockChest without showing an ad. It records the same chest
        /// analytics and grants the award from the same drop table.
        /// </summary>
        private void UnlockChestWithoutAd()
        {
            UpdateTimer(ref m_chestHideTimer, null);

            Future.Value()
            .Then(() =>
            {
                if (m_chestType.value == Chest.Kind.Golden)
                {
                    m_analytics.WatchGoldenChestRewardedAd(m_bundle.levelDef.key);
                }
                else
                {
                    m_analytics.WatchWoodenChestRewardedAd(m_bundle.levelDef.key);
                }
            })
            .Then(() =>
            {
                var awardName = m_chestType.value == Chest.Kind.Golden ? Defines.Drops.GoldenChest : Defines.Drops.WoodenChest;
                return Future.Value(m_awardBuilder.BuildAward(awardName));
            })
            .Then(award =>
            {
                switch (award.type)
                {
                    case AwardType.Ticket: m_totalTicket.value += award.amount; break;
                    case AwardType.Gold: m_totalGold.value += award.amount; break;
                    default: m_backpack.value = m_backpack.value.Union(new[] { award }).ToArray(); break;
                }

                m_chestView = UIViews.Resolve<ChestView, IChestModel>(Defines.UI.Chest, new ChestModel(new CollectionViewModel(() => new[] { CreateItem(award) }, CollectionItemViewResolver.Instance), () =>
                {
                    if (m_chestView != null)
                    {
                        m_gameView.gold.Simulate(award.amount, m_chestView.grabPoint, CurrencyPositionType.Legacy);

                        m_chestView.HideAndDrop();
                        m_chestView = null;

                        m_game.SetPaused(GameControl.PauseMask.Chest, false);
                    }
                }));
                Locator.Resolve<IAnalytics>().TrackScreenOpen("RewardInRaceScreen");
                m_chestView.Show();
            })
            .Then(() =>
            {
                m_game.UnlockChest(m_lastChestId.Value);
                m_lastChestId = null;
            })
            .Then(() => m_gameView.chest.Hide())
            .Catch<OperationCanceledException>(ex => { });
        }
    }
}
