using UnityEngine;

namespace DraneTro.Audio {
    /// <summary>
    /// Plays its clip from the start, fading in over the in transition; Stop fades out over the
    /// out transition and then stops the source, unless played again meanwhile.
    /// </summary>
    [CreateAssetMenu(fileName = "AudioEvent", menuName = "DraneTro/Audio/Simple Audio Event")]
    public class SimpleAudioEvent : AudioEvent {
        [SerializeField] private AudioClip m_clip;
        [SerializeField] private bool m_loop;
        [SerializeField] internal OptionalFloat m_inTransition;
        [SerializeField] internal OptionalFloat m_outTransition;

        internal override void Play(AudioPlayer player) {
            player.source.clip = m_clip;
            player.source.loop = m_loop;
            player.source.Play();
            player.isPlaying = true;
            player.SetVolume(1f, m_inTransition.valueOrDefault);
        }

        internal override void Stop(AudioPlayer player) {
            player.isPlaying = false;
            player.SetVolume(0f, m_outTransition.valueOrDefault, () => {
                if(!player.isPlaying) player.source.Stop();
            });
        }
    }
}
