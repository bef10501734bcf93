/*
 * Wraps the Photon PUN connection in a singleton that is created on first access and survives
 * scene loads. JoinRoom stores a Completer, then either connects or, if already connected, calls
 * OnConnectedToMaster directly. That callback publishes the server counts and, while a join is
 * pending, joins a random room or creates one sized by the loaded settings; OnJoinedRoom completes
 * the pending future.
 */
using System;
using Assets.game.scenes.pvpGame;
using DraneTro.Async;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Assets.game.scenes
{
    /// <summary>
    /// The one Photon connection, kept across scenes: connects, joins a race room and reports the server's player
    /// and room counts.
    /// </summary>
    public class PvpManager : MonoBehaviourPunCallbacks
    {
        private static PvpManager s_instance;
        /// <summary>
        /// The pending join, set by JoinRoom and cleared by OnJoinedRoom or Disconnect; each new
        /// JoinRoom replaces any earlier one.
        /// </summary>
        private Completer _joining;

        public static PvpManager instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new GameObject("PvpManager").AddComponent<PvpManager>();
                    // Keeps the object, and with it the cached instance, through scene changes.
                    DontDestroyOnLoad(s_instance);
                }
                return s_instance;
            }
        }

        public event Action<int, int, int> onAppStatsChanged;

        public PvPSettings PvPSettings { get; private set; }

        public bool IsConnected => PhotonNetwork.IsConnected;

        private void Awake()
        {
            // Awake runs inside AddComponent, so the settings are loaded before instance returns
            // and before OnConnectedToMaster reads MaxPlayersCount.
            PvPSettings = JsonUtility.FromJson<PvPSettings>(Resources.Load<TextAsset>("data/pvpSettings").text);
        }

        public void Connect(string nickName)
        {
            PhotonNetwork.NickName = nickName;
            PhotonNetwork.ConnectUsingSettings();
        }

        /// <summary>
        /// Completes once in a room, joined or created; connects first when needed.
        /// </summary>
        public Future JoinRoom(string nickName)
        {
            _joining = new Completer();
            if (IsConnected)
                OnConnectedToMaster();
            else
                Connect(nickName);
            return _joining.future;
        }

        public override void OnConnectedToMaster()
        {
            // Subscribers get players on master, players in rooms and the room count, in that
            // order; this fires on every master connection, whether or not a join is pending.
            onAppStatsChanged?.Invoke(PhotonNetwork.CountOfPlayersOnMaster, PhotonNetwork.CountOfPlayersInRooms,
                PhotonNetwork.CountOfRooms);
            if (_joining != null)
                PhotonNetwork.JoinRandomOrCreateRoom(new RoomOptions {MaxPlayers = PvPSettings.MaxPlayersCount});
        }

        public override void OnJoinedRoom()
        {
            _joining?.Complete();
            _joining = null;
        }

        public void LeaveRoomAndDisconnect()
        {
            PhotonNetwork.LeaveRoom();
            Disconnect();
        }

        public void Disconnect()
        {
            // Clearing the pending join first stops a later OnConnectedToMaster from starting a
            // room join.
            _joining = null;
            PhotonNetwork.Disconnect();
        }
    }
}
