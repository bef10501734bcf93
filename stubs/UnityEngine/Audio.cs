// Stand-in for the Unity engine, written to run these scripts without Unity.
namespace UnityEngine {
    public class AudioClip : Object {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour {
        bool m_playing, m_paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// Stays true until Stop, even past a non-looping clip's end, unlike Unity.
        /// </summary>
        public bool isPlaying => m_playing && !m_paused;
        public void Play() { m_playing = true; m_paused = false; }
        public void Stop() { m_playing = m_paused = false; }
        public void Pause() => m_paused = m_playing;
        public void UnPause() => m_paused = false;
    }
}
