/*
 * Each Step adds the time passed and turns elapsed over duration into a progress t from 0 to 1. It
 * eases t, then reports the value between m_from and m_to. When t reaches 1, the tween marks
 * itself finished and calls externComplete, only once. A duration of zero or less finishes on the
 * first Step.
 */
using System;
using UnityEngine;

namespace DraneTro.Tweens {
    public class TweenBase {
        public Action externComplete { get; set; }
        public bool finished => m_finished;

        internal TweenBase(float from, float to, float duration, Func<float, float> ease, Action<float> onUpdate) {
            m_from = from;
            m_to = to;
            m_duration = duration;
            m_ease = ease;
            m_onUpdate = onUpdate;
        }

        /// <summary>
        /// Stops the tween where it is; it reports no more values and does not complete.
        /// </summary>
        public void Cancel() => m_finished = true;

        internal void Step(float deltaTime) {
            if(m_finished)
                return;
            m_elapsed += deltaTime;
            // For example, a duration of 2 with steps of 0.5 gives t of 0.25, 0.5, 0.75 and then
            // 1.
            float t = m_duration <= 0f ? 1f : Mathf.Clamp01(m_elapsed / m_duration);
            if(m_onUpdate != null)
                m_onUpdate(Mathf.LerpUnclamped(m_from, m_to, m_ease != null ? m_ease(t) : t));
            if(t < 1f)
                return;
            m_finished = true;
            if(externComplete != null)
                externComplete();
        }

        readonly float m_from;
        readonly float m_to;
        readonly float m_duration;
        readonly Func<float, float> m_ease;
        readonly Action<float> m_onUpdate;
        float m_elapsed;
        bool m_finished;
    }
}
