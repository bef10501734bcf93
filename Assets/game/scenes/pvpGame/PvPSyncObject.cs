/*
 * Awake makes the newest instance the static Instance and starts both clocks; Initialize supplies
 * the room data, and SetState restarts the state clock. Update does nothing until room data has
 * been given and the state is Playing.
 */
using System.Collections.Generic;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.scenes.pvpGame;
using UnityEngine;

namespace game.scenes.pvpGame
{
    /// <summary>
    /// The race state shared by the room: spawned by the master, it keeps the state, when it began, and the view IDs
    /// of the characters in the order they reached the finish.
    /// </summary>
    public class PvPSyncObject : MonoBehaviour
    {
        public static PvPSyncObject Instance { get; private set; }

        private PvPRoomData _roomData;
        private float _createdAt;
        private float _stateAt;

        public PvPState State { get; private set; }
        /// <summary>
        /// Seconds since the last SetState, or since Awake if SetState was never called.
        /// </summary>
        public float TimeSinceState => Time.time - _stateAt;
        public float RoomTime => Time.time - _createdAt;
        /// <summary>
        /// Characters that reach the finish in the same frame are added in the enumeration order of
        /// CharacterView.CharacterViews.
        /// </summary>
        public List<int> FinishedPlayers { get; } = new List<int>();

        private void Awake()
        {
            Instance = this;
            _createdAt = _stateAt = Time.time;
        }

        private void OnDestroy()
        {
            // A newer instance may already have replaced Instance, and that one must not be
            // cleared.
            if (Instance == this)
                Instance = null;
        }

        public void Initialize(PvPRoomData roomData)
        {
            _roomData = roomData;
        }

        public void SetState(PvPState state)
        {
            State = state;
            _stateAt = Time.time;
        }

        private void Update()
        {
            if (State != PvPState.Playing || _roomData == null)
                return;
            Vector3 finish = _roomData.EndPoint.transform.position;
            foreach (CharacterView view in CharacterView.CharacterViews)
            {
                int id = view.PhotonView.ViewID;
                // Contains keeps each ID to one entry. With a win distance of 2, a character 1.5
                // units from the finish is added and one 2.5 away is not.
                if (!FinishedPlayers.Contains(id) &&
                    Vector3.Distance(view.transform.position, finish) <= _roomData.Settings.EndPointWinDistance)
                    FinishedPlayers.Add(id);
            }
        }
    }
}
