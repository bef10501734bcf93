using System;
using _GetOverIt.Content._Programmers.Scripts;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.model.levels;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Assets.game.scenes.pvpGame
{
    /// <summary>
    /// Configurable properties for PvP level
    /// </summary>
    [Serializable]
    public class PvPSettings
    {
        /// <summary>
        /// Value is in milliseconds: 20000 is 20 seconds.
        /// </summary>
        [Tooltip("Milliseconds before client disconnected")]
        public int DisconnectTimeout = 20000;

        [Header("Players")]
        public byte MinPlayersCount = 2;
        public byte MaxPlayersCount = 4;

        [Header("Timer")]
        /// <summary>
        /// time in seconds waiting other players after join to room
        /// </summary>
        public int TimeWaitForOther = 10;

        /// <summary>
        /// time in seconds wait after game is end
        /// </summary>
        public int TimeWaitAfterEnd = 5;

        /// <summary>
        /// time in seconds wait for other players during game
        /// </summary>
        public int TimeWaitForPlaying = 300;

        /// <summary>
        /// time in seconds to close pvp room since creation
        /// </summary>
        public int TimeToCloseRoom = 120;

        /// <summary>
        /// time in seconds to wait for player fall
        /// </summary>
        public int TimeBeforeBattle = 3;
        
        /// <summary>
        /// 1u max distance to end for win
        /// </summary>
        public float EndPointWinDistance = 3;

        /// <summary>
        /// The state machine instantiates the literal "pvp/PvPSyncObject" and does not read this
        /// field.
        /// </summary>
        public string SyncObjectPath = "pvp/PvPSyncObject";
    }
}
