using UnityEngine;

namespace DraneTro.Audio {
    /// <summary>
    /// A sound known to Audio by its asset name; tag names the group it is muted with.
    /// </summary>
    public abstract class AudioEvent : ScriptableObject {
        [SerializeField] private string m_tag;

        public string tag => m_tag;

        internal abstract void Play(AudioPlayer player);

        internal abstract void Stop(AudioPlayer player);
    }
}
