/*
 * Measures average frame time and FPS over windows of unscaled time and draws them in a box at the
 * top right of the screen through Engine's signals. Show and Hide connect and disconnect the
 * update and GUI handlers and ignore repeat calls. The readings keep their last values while
 * hidden.
 */
using System;
using DraneTro.Signals;
using UnityEngine;

namespace DraneTro.Unity.Diagnostics {
    public static class FPSCounter {
        public static float frequency {
            get {
                return m_frequency;
            }
            set {
                // Because the window is at least 0.1 seconds, readings refresh at most about ten
                // times a second.
                m_frequency = Mathf.Max(0.1f, value);
            }
        }

        public static float ms {
            get {
                return m_ms;
            }
        }

        public static float fps {
            get {
                return m_fps;
            }
        }

        /// <summary>
        /// GUI.skin is usable only inside OnGUI, so the style is copied on the first legacy GUI
        /// render. Touching Engine.legacyGuiRender here also creates the Engine instance.
        /// </summary>
        static FPSCounter() {
            Engine.legacyGuiRender.ConnectOnce(delegate {
                m_style = new GUIStyle(GUI.skin.box);
            });
        }

        public static void Show() {
            if(m_visible)
                return;

            m_visible = true;

            Engine.update.Connect(OnUpdate, -1);
            Engine.legacyGuiRender.Connect(OnRender, -1);
        }

        public static void Hide() {
            if(!m_visible)
                return;

            m_visible = false;

            Engine.update.Disconnect(OnUpdate);
            Engine.legacyGuiRender.Disconnect(OnRender);
        }

        static void OnUpdate(params object[] args) {
            ++m_frames;
            m_accum += Time.unscaledDeltaTime;

            if(m_accum >= m_frequency) {
                // Averages over the whole window, including any overshoot past frequency. For
                // example, 30 frames in 0.5 s give 16.7 ms and 60.0 FPS, each rounded to one
                // decimal.
                float frameTime = m_accum / m_frames;

                m_ms = (float)Math.Round(frameTime * 1000.0f, 1);
                m_fps = (float)Math.Round(1.0f / frameTime, 1);

                m_frames = 0;
                m_accum = 0.0f;
            }
        }

        static void OnRender(params object[] args) {
            m_content.text = string.Format("{0} FPS ({1}ms)", m_fps, m_ms);

            float width = m_style.CalcSize(m_content).x;
            // Uses the same height-scaled offset as the console, 120 pixels at a 1334-pixel-tall
            // screen. The box width fits the measured text.
            float y = 120 * Screen.height / 1334.0f;

            GUI.Box(new Rect(Screen.width - width, y, width, 20.0f), m_content, m_style);
        }

        static readonly GUIContent m_content = new GUIContent();
        static GUIStyle m_style;

        static int m_frames;
        static float m_accum;
        static float m_frequency = 0.5f;
        static float m_ms;
        static float m_fps;

        static bool m_visible = false;
    }
}
