/*
 * Controls one AudioSource for an AudioEvent by combining a set volume with a mute scale that
 * fades between 0 and 1. Any number of muter tokens can be held at once: the fade down starts with
 * the first one, and the fade up starts only after the last one is removed. A player with no event
 * ignores Play, Stop and muting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraneTro.Async;
using DraneTro.Tweens;
using UnityEngine;

namespace DraneTro.Audio {

    public sealed class AudioPlayer {

        public AudioEvent audioEvent {get; private set;}

        public AudioSource source {get; private set;}

        internal bool isPlaying {get; set;}

        internal Timer muteTimer {get; set;}

        internal bool muted => m_muters != null && m_muters.Count > 0;

        internal AudioPlayer(AudioEvent audioEvent, AudioSource source) {
            this.audioEvent = audioEvent;
            this.source = source;
        }

        internal void AddMuter(object muter) {
            if(m_muters == null) m_muters = new List<object>();

            if(m_muters.Contains(muter)) return;
            m_muters.Add(muter);

            // Only the change from zero muters to one starts the fade, so extra muters do not
            // restart it.
            if(m_muters.Count == 1) {
                SetMuted(true);
            }
        }

        internal void RemoveMuter(object muter) {
            if(m_muters == null) return;

            if(!m_muters.Remove(muter)) return;

            if(m_muters.Count > 0) return;

            SetMuted(false);
        }

        public void Play() {
            if(audioEvent == null) return;
            audioEvent.Play(this);
        }

        public void Stop() {
            if(audioEvent == null) return;
            audioEvent.Stop(this);
        }

        private void SetMuted(bool muted) {
            if(audioEvent == null) return;

            // Cancelling first keeps a single mute tween running, and the new tween starts from
            // the current scale, so reversing mid-fade continues from where the fade stopped.
            m_muteTween.Cancel();

            float transition = .2f;
            var simple = audioEvent as SimpleAudioEvent;
            if(simple != null) {
                // Muting uses the event's out transition and unmuting its in transition, while
                // other event types fade over 0.2 seconds.
                transition = muted ? simple.m_outTransition.valueOrDefault : simple.m_inTransition.valueOrDefault;
            }

            m_muteTween = Tween.fromTo(m_mutedVolumeScale, muted ? 0f : 1f, transition, null, v => {
                m_mutedVolumeScale = v;
                UpdateVolume();
            });
            source.gameObject.StartTween(m_muteTween);
        }

        internal void SetVolume(float volume, float? animate = null, Action onComplete = null) {
            m_volumeTween.Cancel();

            if(animate.HasValue) {
                m_volumeTween = Tween.fromTo(m_volume, volume, animate.Value, null, v => {
                    m_volume = v;
                    UpdateVolume();
                });
                // With a duration the change is tweened and onComplete runs when the tween ends;
                // without one, both happen at once.
                if(onComplete != null) m_volumeTween.externComplete = () => onComplete();
                source.gameObject.StartTween(m_volumeTween);
            } else {
                m_volume = volume;
                UpdateVolume();
                if(onComplete != null) onComplete();
            }
        }

        private void UpdateVolume() {
            // Example: a volume of 0.8 halfway through a mute fade (scale 0.5) gives 0.4; near
            // zero the source is paused, and above zero it is resumed.
            source.volume = m_volume * m_mutedVolumeScale;

            if(Mathf.Approximately(source.volume, 0)) {
                if(source.isPlaying) source.Pause();
            } else {
                if(!source.isPlaying) source.UnPause();
            }
        }

        private List<object> m_muters;
        private float m_volume = 0f;
        private float m_mutedVolumeScale = 1f;

        private TweenBase m_volumeTween = Tween.idle();
        private TweenBase m_muteTween = Tween.idle();
    }
}
