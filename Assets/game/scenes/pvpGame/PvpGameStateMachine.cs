/*
 * Runs one client's PvP match as a coroutine on the local player that follows the state held by
 * the shared PvPSyncObject: waiting for enough players, a countdown, play, then a short after-end
 * wait. The master client creates that sync object and sets its first state. Each phase pushes
 * localized status text through the Listen callback, restarts one PvpTimer and sends a one-byte
 * Photon event as it passes. Call Listen and then Start. The end phase reports the local finishing
 * place through the completion callback and stops everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.views.pvpGame;
using DraneTro.Async;
using DraneTro.Unity;
using DraneTro.Localization;
using ExitGames.Client.Photon;
using game.scenes.pvpGame;
using GetOverIt.Trap;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Assets.game.scenes.pvpGame
{
    public class PvpGameStateMachine : IPvpStateMachine
    {
        private readonly PvPSettings _settings;
        private readonly PvPRoomData _pvpRoomData;

        private readonly Action _onBegin;
        private readonly Action _onUpdate;
        private readonly Action<int> _onComplete;

        /// <summary>
        /// A single timer is reused by every phase through Start; its callback is the onTimer
        /// passed to the constructor.
        /// </summary>
        private readonly PvpTimer _timer;

        private readonly PvPBotState _botState;
        
        private PvpBlock _pvpBlock;

        private Action<string> _setState;
        
        
        private PvPSyncObject _pvpSyncObject;
        private List<TrapAnimated> _traps = new List<TrapAnimated>();
        
        private bool _running;
        private Coroutine _loop;
        /// <summary>
        /// Seconds into the Playing state after which the status line is cleared on every frame.
        /// </summary>
        private float _hideStatusOnPlayAfter = 1;
        /// <summary>
        /// Set once the Playing phase ends and never reset, so it stays true through the after-end
        /// wait.
        /// </summary>
        public bool IsTimeAfterEnd { get; private set; }

        public PvpGameStateMachine(
            PvPRoomData pvpRoomData,
            Action onBegin,
            Action onUpdate,
            Action<int> onComplete,
            Action<int> onTimer)
        {
            _pvpRoomData = pvpRoomData;
            _settings = pvpRoomData.Settings;
            _onBegin = onBegin;
            _onUpdate = onUpdate;
            _onComplete = onComplete;

            _timer = new PvpTimer(onTimer);

            _botState = new PvPBotState(pvpRoomData);
        }

        public void Listen(Action<string> setState)
        {
            _setState = setState;
        }

        private void Unlisten()
        {
            _setState = null;
        }

        /// <summary>
        /// Traps stay stopped and the barrier stays active until play begins. Both master actions
        /// run only on the master client, which spawns the networked sync object and sets its first
        /// state.
        /// </summary>
        public void Start()
        {
            _traps.AddRange(UnityEngine.Object.FindObjectsOfType<TrapAnimated>());
            _traps.ForEach(x => x.Stop());   
            
            _setState(Localization.Localize("PVP_PREPARE_WAITPLAYERS"));
            _running = true;
            _pvpBlock = PvpBlock.Load();
            _pvpBlock.Close();
            
            PhotonExtension.PhotonMasterAction(this, () =>
            {
                PhotonNetwork.InstantiateSceneObject("pvp/PvPSyncObject", Vector3.zero, Quaternion.identity, 0,
                    null);
            });
            PhotonExtension.PhotonMasterAction(this, () =>
            {
                PvPSyncObject.Instance.SetState(PvPState.WaitForPlayers);
            });

            // The loop runs as a coroutine on the local player's object, so the room record's
            // Player must be set before Start.
            _loop = _pvpRoomData.Player.StartCoroutine(UpdatePvPGame());
        }

        private IEnumerator UpdatePvPGame()
        {
            // Waits frame by frame until the sync object exists; on other clients this is when it
            // arrives from the master.
            while (PvPSyncObject.Instance == null)
            {
                yield return null;
            }

            _pvpSyncObject = PvPSyncObject.Instance;
            _pvpSyncObject.Initialize(_pvpRoomData);

            while (_running)
            {
                // Each pass dispatches on the shared state, so a client that joins mid-match
                // enters the current phase directly.
                switch (_pvpSyncObject.State)
                {
                    case PvPState.WaitForPlayers:
                        yield return WaitForPlayers();
                        break;
                    case PvPState.WaitForStart:
                        // Timers subtract the time already spent in the state: joining 4 s into
                        // WaitForStart with TimeWaitForOther 10 leaves a 6 s countdown. A negative
                        // result completes the timer on its next refresh.
                        _timer?.Start(_settings.TimeWaitForOther - _pvpSyncObject.TimeSinceState);
                        yield return WaitForStart();
                        break;
                    case PvPState.Playing:
                        _timer?.Start(_settings.TimeWaitForPlaying - _pvpSyncObject.TimeSinceState);
                        yield return Playing();
                        // After Playing returns, this same pass also runs the after-end wait and
                        // End, whatever the shared state is by then.
                        IsTimeAfterEnd = true;
                        _timer?.Start(_settings.TimeWaitAfterEnd);
                        yield return End();
                        break;
                    case PvPState.Stop:
                        _running = false;
                        yield break;
                    case PvPState.Initialize:
                        _pvpSyncObject.SetState(PvPState.WaitForPlayers);
                        break;
                }

                yield return null;
            }
        }


        /// <summary>
        /// Ends the main loop, stopping its coroutine on the local player and its timer, and stops
        /// coroutines on the barrier.
        /// </summary>
        public void Stop()
        {
            _running = false;
            // The Unity null check skips StopCoroutine once the player object has been destroyed.
            if (_pvpRoomData.Player) _pvpRoomData.Player.StopCoroutine(_loop);
            _timer.Destroy();
            _pvpBlock?.StopAllCoroutines();
        }
        
        
        private void UpdatePlayers()
        {
            // Bots are updated only on the master; nickname labels are added for every character
            // view on each call.
            PhotonExtension.PhotonMasterAction(this, () => _botState.UpdateBots());
            foreach (CharacterView view in CharacterView.CharacterViews)
            {
                _pvpRoomData.PvPGameCanvas.AddPlayerNickName(view.transform, view.Nickname);
            }
        }
        
      
        
        private IEnumerator WaitForPlayers()
        {
            // Polls each frame until AllPlayersCount reaches MinPlayersCount.
            while (_pvpRoomData.AllPlayersCount < _settings.MinPlayersCount)
            {
                UpdatePlayers();
                yield return null;
            }
            
            Send(1);
            
            _setState(Localization.Localize("PVP_PREPARE_COUNTING"));
            _pvpSyncObject.SetState(PvPState.WaitForStart);
        }

        private void Send(byte value)
        {
            // Raises Photon event code 0 reliably with a one-byte payload: 1 when enough players
            // have joined, 2 when play begins, 3 when the local player's game ends.
            PhotonNetwork.RaiseEvent(0, new[] {value}, RaiseEventOptions.Default,
                SendOptions.SendReliable);
        }
        
        
        private IEnumerator WaitForStart()
        {
            // Exits when the timer completes or when another client changes the shared state.
            while (_pvpSyncObject.State == PvPState.WaitForStart)
            {
                yield return null;

                // Once the room is older than TimeToCloseRoom seconds, the master closes it to new
                // players, and it repeats this on every frame.
                if (_pvpSyncObject.RoomTime > _settings.TimeToCloseRoom)
                {
                    PhotonExtension.PhotonMasterAction(this, () => PhotonNetwork.CurrentRoom.IsOpen = false);
                }

                UpdatePlayers();
                if (!_timer.Complete)
                {
                    
                    // The countdown shows only below TimeBeforeBattle seconds; RoundToInt turns
                    // 2.4 into the counter 2 and anything under 0.5 into the play message.
                    if (_timer.TimeValue < _settings.TimeBeforeBattle)
                    {
                        var time = Mathf.RoundToInt(_timer.TimeValue);
                        string msg = time == 0 ? Localization.Localize("PVP_GAMEACTIVE_PLAY")  : Localization.Localize("PVP_GAMEACTIVE_COUNTER", "counter", time);
                        _setState(msg);
                    }
                }
                else
                {
                    Send(2);
                    
                    _onBegin();
                    PhotonExtension.PhotonMasterAction(this, () => PhotonNetwork.CurrentRoom.IsOpen = false);
                    _setState(Localization.Localize("PVP_GAMEACTIVE_PLAY"));
                    _pvpSyncObject.SetState(PvPState.Playing);
                    yield break;
                }
            }
        }

            
        private void UpdateGameState()
        {
            UpdateUiModel();
            
            if (_pvpSyncObject.TimeSinceState > _hideStatusOnPlayAfter)
            {
                _setState("");
            }
            
            _onUpdate();
        }
        
        private void UpdateUiModel()
        {
            var model = _pvpRoomData.PvPUiModel;
            
            // The other players' list is cleared and refilled every frame, while the local
            // player's value goes to MyProgress instead.
            model.Progress.value.Clear();
            foreach (CharacterView view in CharacterView.CharacterViews)
            {
                if (view == _pvpRoomData.Player)
                {
                    model.MyProgress.Set(GetPlayerProgress(view));
                    continue;
                }
                model.Progress.value.Add(GetPlayerProgress(view));
            }
        }
        
        private float GetPlayerProgress(CharacterView player)
        {
            var start = _pvpRoomData.StartPoint.position;
            var finish = _pvpRoomData.EndPoint.transform.position;
            var currentPos = player == null ? 0 : player.transform.position.x;
                
            // Progress is the clamped fraction of the start-to-finish distance along x only: with
            // start 0, finish 100 and x 25 it gives 0.25. A null view counts as x 0.
            return Mathf.InverseLerp(start.x, finish.x, currentPos);
        }

        private bool IsGameInProgress()
        {
            // Play ends when the play timer runs out or when the sync object lists the local
            // player's view ID among the finishers.
            if (_timer.Complete)
            {
                return false;
            }

            var viewId = _pvpRoomData.Player.PhotonView.ViewID;

            if (PvPSyncObject.Instance.FinishedPlayers.Contains(viewId))
            {
                Debug.LogFormat("IM FINISHED [{0}]", _pvpRoomData.Player.PhotonView.Owner.NickName);
                return false;
            }
            
            return true;
        }
        
        private IEnumerator Playing()
        {
            _traps.ForEach(x => x.Play());
            _pvpBlock.Open();
            _setState("");
            while (IsGameInProgress())
            {
                UpdateGameState();
                yield return null;
            }
            
            //send player finish
            Send(3);
            
            
            _setState(Localization.Localize("PVP_GAMEACTIVE_END"));
        }
        
        private IEnumerator End()
        {
            CharacterView player = _pvpRoomData.Player;
            player.SetState(false);
            while (_timer.Complete == false)
            {
                yield return null;
            }
            
            Unlisten();
            
            var view = _pvpRoomData.Player.PhotonView.ViewID;
            
            // The place is a 1-based index in the shared finish order: the first finisher gets 1,
            // and a player absent from the list gets 0 because IndexOf returns -1.
            int localPlayerWinnerIndex = PvPSyncObject.Instance.FinishedPlayers.IndexOf(view) + 1;
            D.LogFormat("Local player Winner Index : {0}", localPlayerWinnerIndex);
            
            _onComplete?.Invoke(localPlayerWinnerIndex);
            
            _timer.Destroy();
            
            
            // Setting Stop on the sync object and then calling Stop ends both the loop and the
            // timer's refresh.
            _pvpSyncObject.SetState(PvPState.Stop);
            Stop();
        }
    }
}
