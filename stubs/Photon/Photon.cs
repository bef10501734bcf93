// Stand-in for Photon PUN 2, written to run these scripts without it. Offline: connecting and joining give a room on
// this machine with the local player as master, answered on the next frame; instantiation loads the prefab from
// Resources; events reach no other client; leaving the room destroys what was instantiated in it.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon {
    public struct SendOptions {
        public bool Reliability;
        public static readonly SendOptions SendReliable = new SendOptions { Reliability = true };
    }
}

namespace Photon.Realtime {
    public class Player {
        public string NickName { get; set; }
    }

    public class Room {
        public bool IsOpen { get; set; } = true;
        internal Player master;
    }

    public class RoomOptions {
        public byte MaxPlayers;
    }

    public class RaiseEventOptions {
        public static readonly RaiseEventOptions Default = new RaiseEventOptions();
    }
}

namespace Photon.Pun {
    using Photon.Realtime;

    public class PhotonView : MonoBehaviour {
        public int ViewID { get; internal set; }
        public Player Owner { get; internal set; }
        public object[] InstantiationData { get; internal set; }
        /// <summary>
        /// Scene objects have no Owner here, so IsMine is false for them even on the master client;
        /// in PUN it is true there.
        /// </summary>
        public bool IsMine => Owner == PhotonNetwork.LocalPlayer;
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour {
        public virtual void OnEnable() => PhotonNetwork.s_targets.Add(this);
        public virtual void OnDisable() => PhotonNetwork.s_targets.Remove(this);
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
    }

    public static class PhotonNetwork {
        internal static readonly List<MonoBehaviourPunCallbacks> s_targets = new();
        static readonly List<GameObject> s_instantiated = new();
        static int s_session, s_lastViewId;
        static bool s_connecting;

        public static Player LocalPlayer { get; private set; } = new Player();
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }
        public static bool IsConnected { get; private set; }
        public static Room CurrentRoom { get; private set; }
        public static bool InRoom => CurrentRoom != null;
        public static bool IsMasterClient => InRoom && CurrentRoom.master == LocalPlayer;
        /// <summary>
        /// These counts cover only the local player, so each is 0 or 1; PUN reports counts for the
        /// whole server.
        /// </summary>
        public static int CountOfPlayersOnMaster => IsConnected && !InRoom ? 1 : 0;
        public static int CountOfPlayersInRooms => InRoom ? 1 : 0;
        public static int CountOfRooms => InRoom ? 1 : 0;

        public static bool ConnectUsingSettings() {
            if (IsConnected || s_connecting) return false;
            s_connecting = true;
            Later(() => {
                s_connecting = false;
                IsConnected = true;
                foreach (var t in s_targets.ToArray()) t.OnConnectedToMaster();
            });
            return true;
        }

        /// <summary>
        /// roomOptions is ignored here; PUN applies it to a room it creates.
        /// </summary>
        public static bool JoinRandomOrCreateRoom(RoomOptions roomOptions = null) {
            if (!IsConnected || InRoom) return false;
            Later(() => {
                CurrentRoom = new Room { master = LocalPlayer };
                foreach (var t in s_targets.ToArray()) t.OnJoinedRoom();
            });
            return true;
        }

        static void Later(System.Action action) {
            int session = s_session;
            Host.Post(() => { if (session == s_session) action(); });
        }

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation) =>
            Spawn(prefabName, position, rotation, LocalPlayer, null);

        public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null) =>
            Spawn(prefabName, position, rotation, null, data);

        static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, Player owner, object[] data) {
            if (!InRoom) {
                Debug.LogError("PhotonNetwork: instantiating " + prefabName + " needs a room");
                return null;
            }
            var go = Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
            var view = go.GetComponent<PhotonView>();
            view.ViewID = ++s_lastViewId;
            view.Owner = owner;
            view.InstantiationData = data;
            s_instantiated.Add(go);
            return go;
        }

        /// <summary>
        /// Sends nothing and calls no event handler; it only returns whether a room is joined.
        /// </summary>
        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, ExitGames.Client.Photon.SendOptions sendOptions) => InRoom;

        public static bool LeaveRoom() {
            if (!InRoom) return false;
            CurrentRoom = null;
            foreach (var go in s_instantiated) Object.Destroy(go);
            s_instantiated.Clear();
            return true;
        }

        /// <summary>
        /// Takes effect at once with no callback; in PUN the disconnect completes later and
        /// OnDisconnected is called.
        /// </summary>
        public static void Disconnect() {
            LeaveRoom();
            s_session++;
            s_connecting = IsConnected = false;
        }

        internal static void Reset() {
            Disconnect();
            s_targets.Clear();
            LocalPlayer = new Player();
        }
    }
}
