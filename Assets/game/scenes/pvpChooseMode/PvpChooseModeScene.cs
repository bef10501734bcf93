/*
 * Builds the PvP mode selection screen with three mode tiles, the player's name and rating, and a
 * stats line. Race unlocks once the tutorial chapter is complete. Dead race needs at least 3
 * grabbed sets. Royal race shows a collection lock below 20 sets and a coming-soon lock from 20
 * on. Tapping an unlocked mode first checks that the scene is running, then sets player-layer
 * collisions and pays the mode's energy fee. If the fee is paid it opens the PvP playground,
 * otherwise the no-energy screen. The constructor subscribes to PvpManager stats events, and
 * OnDrop unsubscribes and disconnects.
 */
using Assets.game.logic.account;
using Assets.game.logic.analytics;
using Assets.game.logic.levelsRepo;
using Assets.game.model.levels;
using Assets.game.views.pvpChooseMode;
using DraneTro.Arch.View;
using DraneTro.Async;
using DraneTro.Localization;
using DraneTro.Unity;
using System.Linq;
using Assets.game.logic.energy;
using Assets.game.logic.tutorialChapter;
using UnityEngine;

namespace Assets.game.scenes.pvpChooseMode
{
    /// <summary>
    /// Сцена выбора режима.
    /// </summary>
    class PvpChooseModeScene : SingleViewScene<PvpChooseModeView, PvpChooseMode>
    {
        /// <inheritdoc />
        public override string analyticsName
        {
            get { return "PreRacePvPScreen"; }
        }

        private readonly IAccount m_account = Locator.Resolve<IAccount>();
        private readonly Assets.game.logic.analytics.IAnalytics m_analytics = Locator.Resolve<Assets.game.logic.analytics.IAnalytics>();
        private readonly LevelsRepo m_levelsRepo = Locator.Resolve<LevelsRepo>();
        private readonly EnergyLogic m_energyLogic = Locator.Resolve<EnergyLogic>();
        private readonly TutorialChapterLogic m_tutorialChapterLogic = DraneTro.Unity.Locator.Resolve<Assets.game.logic.tutorialChapter.TutorialChapterLogic>();

        /// <summary>
        /// Text for the stats line. It starts empty and is written by OnAppStats.
        /// </summary>
        private readonly IMutableAtom<string> m_stats;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public PvpChooseModeScene()
        {
            SetHeader(new HeaderState
            {
                back = true,
                footer = true,
                gold = true,
                energy = true,
                ticket = true,
                settings = false
            });

            m_stats = Atom.Value("");

            CreateView(Defines.UI.PvpChooseMode, CreateChooseMode);
            // The handler is attached to a singleton, so it stays attached until OnDrop removes
            // it.
            PvpManager.instance.onAppStatsChanged += OnAppStats;
        }


        protected override void OnDrop()
        {
            // Dropping the scene detaches the stats handler and also disconnects the PvP manager.
            PvpManager.instance.onAppStatsChanged -= OnAppStats;
            PvpManager.instance.Disconnect();
            base.OnDrop();
        }

        private void OnAppStats(int playersOnMaster, int playersInRooms, int roomCount)
        {
            m_stats.value = string.Empty;                                               
        }

        protected override void OnBack()
        {
            router.OpenHome();
        }

        private PvpChooseMode CreateChooseMode(BuildContext context)
        {
            return new PvpChooseMode
            {
                stats = m_stats.value,
                userName = m_account.userName.value,
                rating = m_account.rating.ToString(),
                onEditProfile = OnEditProfile,
                race = CreateRaceModeItem(Key.Of("race")),
                deadRace = CreateDeadRaceItem(Key.Of("deadrace")),
                royalRace = CreateRoyalRaceItem(Key.Of("royalrace")),
            };
        }

        private PvpChooseModeItem CreateRaceModeItem(Key key)
        {
            
            // While the chapter is incomplete, the tile is locked and shows progress. For example,
            // 4 of 10 levels done gives current 4 and total 10, and a tap returns home.
            if (m_tutorialChapterLogic.isCompleted)
            {
                return new PvpChooseModeItem(key)
                {
                    unlocked = true,
                    lockText = string.Empty,
                    onTap = () => LoadRacePvPMode(GameType.Race, false)
                };
            }
            else
            {
                int total = m_tutorialChapterLogic.totalLevels;
                int current = m_tutorialChapterLogic.completedLevels;
                return new PvpChooseModeItem(key)
                {
                    unlocked = false,
                    lockText = "PVP_MODE_LOCK_TUTORIAL".L("current", current, "total", total),
                    onTap = () => router.OpenHome()
                };
            }
            
                
           
           
        }

        private PvpChooseModeItem CreateDeadRaceItem(Key key)
        {
            int collected;
            GetCollectionInfo(out collected);

            // With 2 grabbed sets the tile is locked, reads 2 of 3 and opens the sets screen on
            // tap. With 3 or more, dead race unlocks and runs with player collisions on.
            if (collected >= 3)
            {
                return new PvpChooseModeItem(key)
                {
                    unlocked = true,
                    lockText = string.Empty,
                    onTap = () => LoadRacePvPMode(GameType.DeadRace, true)
                };
            }
            else
            {
                return CreateCollectionLockedItem(key, collected, 3);
            }
        }

        private PvpChooseModeItem CreateRoyalRaceItem(Key key)
        {
            int collected;
            GetCollectionInfo(out collected);

            // From 20 sets on royal race shows "coming soon" and does nothing on tap; fewer show
            // the collection lock against a target of 20.
            if (collected >= 20)
            {
                return CreateComingSoonLockedItem(key);
            }
            else
            {
                return CreateCollectionLockedItem(key, collected, 20);
            }
        }

        /// <summary>
        /// Shared by dead race and royal race. Only the target count differs, and a tap always
        /// leads to the sets screen.
        /// </summary>
        private PvpChooseModeItem CreateCollectionLockedItem(Key key, int collected, int total)
        {
            return new PvpChooseModeItem(key)
            {
                unlocked = false,
                lockText = "PVP_MODE_LOCK_COLLECTION".L("current", collected, "total", total),
                onTap = () => router.OpenSets()
            };
        }

        private PvpChooseModeItem CreateComingSoonLockedItem(Key key)
        {
            return new PvpChooseModeItem(key)
            {
                unlocked = false,
                lockText = "PVP_MODE_LOCK_COMINGSOON".L(),
                onTap = () => { }
            };
        }

        private void GetCollectionInfo(out int collectedCollections)
        {

            // The count is the length of the account's grabbedSets array. Each gated tile reads it
            // separately when the model is built.
            collectedCollections = m_account.grabbedSets.value.Length;
        }

        private void OnEditProfile()
        {
            // Taps are ignored unless the scene is in the Running state.
            if (sceneState != SceneState.Running)
                return;
            m_analytics.FirstInteraction("pvpmenu_editname");
            router.NameInputAlert();
        }

        private void LoadRacePvPMode(GameType gameMode, bool usePlayerCollisions)
        {
            if (sceneState != SceneState.Running)
                return;

            LevelsDb db = LevelsDb.Load();
            D.Log("[PvpChooseModeScene]", db);
            // The Player layer's collision with itself is global physics state. Dead race passes
            // true, so collisions stay enabled; race passes false, so players pass through each
            // other. This runs before the energy check, so the setting changes even when the
            // no-energy path returns.
            int playersLayer = LayerMask.NameToLayer("Player");
            Physics.IgnoreLayerCollision(playersLayer, playersLayer, !usePlayerCollisions);
            // Enumerable.First throws InvalidOperationException if the database has no game mode
            // of this type.
            var task = db.GameModes.First(x => x.GameType == gameMode);

            // TryUseEnergy decides whether the fee can be paid. When it fails, only the no-energy
            // screen opens and no match starts.
            if (!m_energyLogic.TryUseEnergy(task.EnergyFee))
            {
                m_analytics.FirstInteraction("pvpmenu_noenergy");
                router.OpenNoEnergy();
                return;
            }

            m_analytics.FirstInteraction("pvpmenu_playrace");
            // The bundle carries a freshly resolved account, the PvP settings, the chosen mode
            // entry, the bot configuration and the game type into the playground.
            PvpGameBundle bundle = new PvpGameBundle(Locator.Resolve<IAccount>(), db.Pvp, task, db.BotConfiguration,
                gameMode);
            router.OpenPvpPlayground(bundle);
        }

        
    }
}
