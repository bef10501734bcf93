using System.Linq;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.model.levels;
using Assets.game.views.pvpGame;
using UnityEngine;

namespace Assets.game.scenes.pvpGame
{
    /// <summary>
    /// What the race shares between the scene, the state machine and the bots. The local player and the player
    /// count are found from the characters in the room.
    /// </summary>
    public class PvPRoomData
    {
        public Camera GameCamera;
        public IPvpGame PvPUiModel;
        public PvPGameCanvas PvPGameCanvas;
        public PvPSettings Settings;
        public PvpGameBundle PvpGameBundle;
        public Transform StartPoint;
        public FinishPoint EndPoint;

        public CharacterView Player => CharacterView.CharacterViews.FirstOrDefault(x => x.PhotonView.IsMine);
        public int AllPlayersCount => CharacterView.CharacterViews.Count();
    }
}
