using System;
using Photon.Pun;

namespace game.scenes.pvpGame
{
    public static class PhotonExtension
    {
        /// <summary>
        /// Runs the action only on the master client.
        /// </summary>
        public static void PhotonMasterAction(this object owner, Action action)
        {
            if (PhotonNetwork.IsMasterClient)
                action();
        }
    }
}
