/*
 * Runs the local side of a PvP match scene. The constructor builds the joystick view model and the
 * status and progress atoms, and finds the level's control, start and finish objects. It creates
 * the PvP canvas and hands all of these, in a room record, to a PvpGameStateMachine that feeds
 * status text back. When the machine reports a finishing place, the scene converts it to a rating
 * and gold result, leaves the room, records the visit and opens the result screen. Dropping the
 * scene stops the machine and disconnects.
 */
using System.Collections.Generic;
using System.Linq;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.logic.account;
using Assets.game.logic.analytics;
using Assets.game.model.levels;
using Assets.game.model.shared.award;
using Assets.game.scenes.game;
using Assets.game.views.game;
using Assets.game.views.pvpGame;
using DraneTro.Async;
using DraneTro.Unity;
using DraneTro.Localization;
using UnityEngine;

namespace Assets.game.scenes.pvpGame
{
    internal class PvpGameSceneView : SingleViewScene<PvpGameView, IPvpGame>
    {
        private readonly IAnalytics _analytics;
        private const string PvPUiCanvas = "PvPGameCanvas";
        private readonly PvpGameBundle _bundle;
        private string currentLevelName =>
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        private readonly IAccount _account;
        private PvpManager _pvpManager;
        private IMutableAtom<string> _status;
        private bool _doorIsOpened = false;


        private GameControl _game;
        private PvPRoomData _roomData;
        private Transform _startPoint;
        private FinishPoint _endPoint;
        private IPvpStateMachine _stateMachine;


        /// <summary>
        /// Read from PlayerPrefs on every access, with Joystick as the default when nothing is
        /// saved; setting it saves the mode and reapplies it to the character controls and to the
        /// joystick's visibility.
        /// </summary>
        private GameControlMode gameControlMode
        {
            get => (GameControlMode) PlayerPrefs.GetInt(GameScene.PREFS_CONTROL_MODE_KEY, (int) GameControlMode.Joystick);
            set
            {
                PlayerPrefs.SetInt(GameScene.PREFS_CONTROL_MODE_KEY, (int) value);
                UpdateControlMode();
            }
        }

        public PvpGameSceneView(PvpGameBundle bundle, IAccount account, IAnalytics analytics, PvpManager pvpManager)
        {
            _bundle = bundle; 
            _account = account;
            _analytics = analytics;
            _pvpManager = pvpManager;

            _status = Atom.Value("Ожидание сервера");
            IMutableAtom<List<float>> progress = Atom.Value(new List<float>());
            IMutableAtom<float> me = Atom.Value(0F);

            SetHeader(new HeaderState
            {
                back = true,
                footer = false,
                gold = false,
                settings = false,
                ticket = false
            });

            PvPSettings settings = _pvpManager.PvPSettings;

            PvpGame pvpGame = new PvpGame(
                new GameJoystickViewModel(
                    position => _game.CharacterControls.SetPositionJoystick(position)),
                _status,
                progress,
                me);
            
            // The view must exist before Initialize, because UpdateControlMode reads
            // view.joystick.
            CreateView(Defines.UI.PvpGame, pvpGame);
            
            // Initialize has to run before the room record is built, since it fills _startPoint
            // and _endPoint, which the record copies.
            Initialize();
            
            GameObject pvpUiPrefab = Resources.Load<GameObject>(PvPUiCanvas);
            PvPGameCanvas pvpUi = Object.Instantiate(pvpUiPrefab).GetComponent<PvPGameCanvas>();
            
            CameraFollow cameraFollow = CameraFollow.Default;
            
            pvpUi.Initialize(cameraFollow.Camera);
            
            _roomData = new PvPRoomData
            {
                GameCamera = cameraFollow.Camera,
                PvPUiModel = pvpGame,
                PvPGameCanvas = pvpUi,
                Settings = settings,
                PvpGameBundle = bundle,
                StartPoint = _startPoint,
                EndPoint = _endPoint
            };
            
            _stateMachine = new PvpGameStateMachine(
                _roomData,
                () => { },// Init
                () => { },// Update
                OnGameOver,
                v =>
                {
                    // The null check is needed because the timer created inside the machine's
                    // constructor reports 0 before _stateMachine is assigned. Timer seconds
                    // replace the status only during the after-end wait.
                    if (_stateMachine?.IsTimeAfterEnd ?? false)
                    {
                        this._status.value = v.ToString();
                    }
                } // Timer
            );

            // Listen must come before Start, because Start writes its first status through this
            // callback.
            _stateMachine.Listen(v => _status.value = v);
            _stateMachine.Start();

            _analytics.PvpLevelStart(currentLevelName, _account.pvpLevelsStarted.value);
        }

        void Initialize()
        {
            // Needs a GameControl, a StartPoint and a FinishPoint in the loaded level;
            // FindObjectOfType takes one of each.
            _game = UnityEngine.Object.FindObjectOfType<GameControl>();

            _game.doorOpened += OnDoorOpened;
            _startPoint = UnityEngine.Object.FindObjectOfType<StartPoint>().transform;
            _endPoint = UnityEngine.Object.FindObjectOfType<FinishPoint>();
            
            UpdateControlMode();
        }

        void OnDoorOpened()
        {
            D.Log("Door is opened");
            _doorIsOpened = true;
            _game.doorOpened -= OnDoorOpened;
        }

        protected override void OnDrop()
        {
            // Turns collision between Player-layer objects back on; the door handler is removed
            // again in case the door never opened, which does nothing if it was already removed.
            int _layer = LayerMask.NameToLayer("Player");
            Physics.IgnoreLayerCollision(_layer, _layer, false);
            
            _stateMachine.Stop();
            _pvpManager.LeaveRoomAndDisconnect();
            _game.doorOpened -= OnDoorOpened;
            
            base.OnDrop();
        }

        protected override void OnBack()
        {
            string title = Localization.Localize("QUIT_GAME_TITLE");
            string message = Localization.Localize("QUIT_GAME_MESSAGE");
            string yes = Localization.Localize("QUIT_GAME_OK");
            string no = Localization.Localize("QUIT_GAME_NO");
            // Only the positive button leaves for home; any other answer keeps the match running.
            router.Alert(title, message, true, yes, no)
                .Then(button =>
                {
                    if (button == AlertButton.Positive)
                    {
                        router.OpenHome();
                    }
                });
        }

        private void UpdateControlMode()
        {
            _game.CharacterControls.UpdateControlMode(gameControlMode);
            view.joystick.SetVisible(gameControlMode == GameControlMode.Joystick);
        }
        
        private void LeavePvPRoom()
        {
            // Disconnects only while connected, but the visit is always recorded as the number of
            // started PvP levels plus one: with 4 started, AddPvPVisit(5) is called and 5 goes to
            // analytics.
            if (_pvpManager.IsConnected)
            {
                Debug.LogFormat("PhotonNetwork.Disconnect");
                _pvpManager.LeaveRoomAndDisconnect();
            }
            
            int nextLevel =  (int)_account.pvpLevelsStarted.value + 1;
            _account.AddPvPVisit(nextLevel);

            _analytics.PvpLevelQuit(currentLevelName, nextLevel);
        }
        
        private void OnGameStart()
        {
            _status.value = "";
        }
        
        private void OnGameOver(int position)
        {
            _roomData.PvPGameCanvas.gameObject.SetActive(false);
            
            // The reward is the one whose Place equals the position, else the mode's default.
            // Position 0, which the machine reports for a player who never finished, uses the
            // default unless some reward has Place 0.
            GameModeReward modeRewards = _bundle.SelectedMode.ModeRewards;
            PvPReward reward = modeRewards.Rewards.FirstOrDefault(x => x.Place == position);
            reward = reward ?? modeRewards.DefaultReward;
            
            int rating = reward.Rating;
            int gold = reward.Gold;

            PvpGameResultBundle resultBundle;
            resultBundle.position = position;
            resultBundle.rating = rating;
            // Gold of zero or less gives an empty award array instead of a zero-gold award.
            resultBundle.awards = gold > 0
                ? new[] {AwardDef.NewGoldAward(gold)}
                : new AwardDef[0];
            
            // The room is left and the visit is recorded before the result screen opens and before
            // completion analytics read pvpLevelsStarted.
            LeavePvPRoom();
            
            
            router.OpenPvpGameResult(resultBundle);

            _analytics.PvpLevelCompleted(currentLevelName, _account.pvpLevelsStarted.value);
        }
    }
}
