using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

namespace _GetOverIt.Content._Programmers.Scripts.Character
{
    /// <summary>
    /// A racer's character, the local player's, another player's or a bot's. A bot has no owner and gets its
    /// nickname as instantiation data.
    /// </summary>
    public class CharacterView : MonoBehaviour
    {
        private static readonly List<CharacterView> s_views = new List<CharacterView>();

        public static IEnumerable<CharacterView> CharacterViews => s_views;

        [SerializeField]
        private GameObject m_body = null;

        public PhotonView PhotonView => GetComponent<PhotonView>();

        public string Nickname => PhotonView.Owner != null ? PhotonView.Owner.NickName : (string) PhotonView.InstantiationData[0];

        private void OnEnable()
        {
            s_views.Add(this);
        }

        private void OnDisable()
        {
            s_views.Remove(this);
        }

        /// <summary>
        /// Switches the body, so the character's own coroutines go on running while it is off.
        /// </summary>
        public void SetState(bool active)
        {
            m_body.SetActive(active);
        }
    }
}
