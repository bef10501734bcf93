/*
 * Provides one barrier object at the level start: Load reuses one already in the scene or creates
 * it, Close activates its object and Open deactivates it.
 */
using _GetOverIt.Content._Programmers.Scripts;
using _GetOverIt.Content._Programmers.Scripts.Character;
using Assets.game.model.levels;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Assets.game.scenes.pvpGame
{
    public class PvpBlock : MonoBehaviour
    {
        /// <summary>
        /// Reuses an existing barrier, else instantiates the PvpBlock resource at the StartPoint
        /// position, so a StartPoint must exist in the scene.
        /// </summary>
        public static PvpBlock Load()
        {
            PvpBlock result = FindObjectOfType<PvpBlock>();
            if (result != null)
            {
                return result;
            }
            StartPoint point = FindObjectOfType<StartPoint>();
            return Instantiate(Resources.Load<PvpBlock>("PvpBlock"), point.transform.position, Quaternion.identity);
        }
        
        
        public void Open()
        {
            gameObject.SetActive(false);
        }

        public void Close()
        {
            gameObject.SetActive(true);
        }
    }
}
