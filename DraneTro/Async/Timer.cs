/*
 * Runs timers on Engine.update. Each instance connects its handler at construction, adds
 * Time.deltaTime every frame and fires once the total reaches its period. One-shot timers dispose
 * themselves before calling back, and periodic ones keep going.
 */
using DraneTro.Signals;
using DraneTro.Unity;
using System;
using UnityEngine;

namespace DraneTro.Async {
    /// <summary>
    /// Calls back on Engine.update after game time has passed; once disposed it never calls back
    /// again.
    /// </summary>
    public sealed class Timer : IDisposable {
        public static Timer Delayed(float seconds, Action callback) => new Timer(seconds, callback, false);

        /// <summary>
        /// With zero seconds, the first update fires it, because elapsed time is never below zero.
        /// </summary>
        public static Timer Run(Action callback) => new Timer(0f, callback, false);

        public static Timer RunPeriodic(float periodSeconds, Action callback) => new Timer(periodSeconds, callback, true);

        Timer(float seconds, Action callback, bool periodic) {
            m_seconds = seconds;
            m_callback = callback;
            m_periodic = periodic;
            // The delegate is kept so Dispose disconnects the same handler that was connected.
            m_handler = OnUpdate;
            Engine.update.Connect(m_handler);
        }

        public void Dispose() {
            if(m_disposed)
                return;
            m_disposed = true;
            Engine.update.Disconnect(m_handler);
        }

        void OnUpdate(params object[] args) {
            if(m_disposed)
                return;
            m_elapsed += Time.deltaTime;
            if(m_elapsed < m_seconds)
                return;
            if(m_periodic)
                m_elapsed -= m_seconds;
            else
                Dispose();
            m_callback();
        }

        readonly float m_seconds;
        readonly Action m_callback;
        readonly bool m_periodic;
        readonly SignalHandler m_handler;
        float m_elapsed;
        bool m_disposed;
    }
}
