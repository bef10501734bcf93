/*
 * Each UpdateBots call spawns at most one bot at the start point, and only while the room's
 * characters are fewer than the settings' minimum players.
 */
using Assets.game.model.levels;
using Assets.game.scenes.pvpGame;
using Photon.Pun;
using UnityEngine;

namespace game.scenes.pvpGame
{
    /// <summary>
    /// Fills the room with bots at the start point until it has its minimum players.
    /// </summary>
    public class PvPBotState
    {
        private readonly PvPRoomData _roomData;
        private int _added;

        public PvPBotState(PvPRoomData roomData)
        {
            _roomData = roomData;
        }

        public void UpdateBots()
        {
            BotConfiguration bots = _roomData.PvpGameBundle.BotConfiguration;
            if (_roomData.AllPlayersCount >= _roomData.Settings.MinPlayersCount)
                return;
            // Names go in turn: with three names, the fourth bot reuses the first.
            string nickname = bots.Names[_added++ % bots.Names.Length];
            // CharacterView.Nickname reads this data for a bot, which has no owner.
            PhotonNetwork.InstantiateSceneObject(bots.Prefab, _roomData.StartPoint.position, Quaternion.identity, 0,
                new object[] {nickname});
        }
    }
}
