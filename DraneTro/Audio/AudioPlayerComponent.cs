using UnityEngine;

namespace DraneTro.Audio {
    /// <summary>
    /// The player is looked up on each use, so a component woken before Audio.Init still finds
    /// its event's player.
    /// </summary>
    public abstract class AudioPlayerComponent : MonoBehaviour {
        public AudioEvent m_audioEvent;

        protected AudioPlayer m_player => Audio.GetPlayer(m_audioEvent);
    }
}
