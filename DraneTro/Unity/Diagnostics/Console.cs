/*
 * Shows recent Unity log messages on screen through immediate-mode GUI. Show subscribes to
 * Application.logMessageReceived and to Engine's update and legacy GUI signals, and Hide undoes
 * all three; both return early if already in that state. Messages go into a fixed 20-slot ring
 * buffer. Update drops the oldest entry once its time is up, and render draws entries newest
 * first, colored by type and fading out over their last 0.2 seconds.
 */
using System;
using UnityEngine;
using UnityObject = UnityEngine.Object;

namespace DraneTro.Unity.Diagnostics {
    public static class Console {
        public static bool visible {
            get {
                return m_visible;
            }
            set {
                if(value)
                    Show();
                else
                    Hide();
            }
        }

        public static void Show() {
            if(m_visible)
                return;

            m_visible = true;

            Engine.update.Connect(OnUpdate, -1);
            Engine.legacyGuiRender.Connect(OnRender, -1);

            Application.logMessageReceived += OnLogMessageReceived;
        }

        public static void Hide() {
            if(!m_visible)
                return;

            m_visible = false;

            Engine.update.Disconnect(OnUpdate);
            Engine.legacyGuiRender.Disconnect(OnRender);

            Application.logMessageReceived -= OnLogMessageReceived;
        }

        static void OnLogMessageReceived(string message, string stackTrace, LogType type) {
            // Writes to the slot after the newest entry. When the buffer is full, the head
            // advances so the oldest entry is overwritten: with head 5 and count 20, the write
            // goes to index 5 and head moves to 6.
            int index = (m_itemsHead + m_itemsCount) % m_items.Length;
            if(m_itemsCount == m_items.Length)
                m_itemsHead = (m_itemsHead + 1) % m_items.Length;
            else
                ++m_itemsCount;

            // Warnings, errors, asserts and exceptions get the first stack-trace line appended
            // directly to the message, with no separator.
            if(type != LogType.Log && stackTrace != null)
                message += stackTrace.Split('\n')[0];

            m_items[index].message = new GUIContent(message);
            m_items[index].logType = type;
            m_items[index].removeTime = Time.unscaledTime + GetMessageDisplayTime(type);
        }

        static void OnUpdate(params object[] args) {
            // Only the head is checked, and at most one entry is removed per frame. A 2-second log
            // queued behind a 60-second error stays in the buffer until the error expires, drawn
            // with alpha 0 but still taking layout space.
            if(m_itemsCount > 0 && Time.unscaledTime > m_items[m_itemsHead].removeTime) {
                m_itemsHead = (m_itemsHead + 1) % m_items.Length;
                --m_itemsCount;
            }
        }

        static void OnRender(params object[] args) {
            // The top offset scales with screen height against a 1334-pixel reference: 120 pixels
            // on a 1334-high screen, 60 on a 667-high one.
            GUILayout.Space(120 * Screen.height / 1334.0f);

            float currentTime = Time.unscaledTime;

            for(int i = m_itemsCount - 1; i >= 0; --i) {
                int index = (m_itemsHead + i) % m_items.Length;

                const float FADE_TIME = 0.2f;

                Color color = new Color();

                switch(m_items[index].logType) {
                case LogType.Warning:
                    color = Color.yellow;
                    break;
                case LogType.Log:
                    color = Color.white;
                    break;
                default:
                    color = Color.red;
                    break;
                }

                // Alpha stays 1 until FADE_TIME before removeTime, then falls linearly to 0. At
                // 0.1 s before removal, (t + 0.2 - r) / 0.2 = 0.5, so alpha is 0.5.
                color.a = 1.0f - Mathf.Clamp((currentTime + FADE_TIME - m_items[index].removeTime) / FADE_TIME, 0.0f, 1.0f);

                GUI.contentColor = color;

                GUILayout.Label(m_items[index].message);
            }

            // Restores the global GUI color so later OnGUI drawing is not tinted by the last
            // entry.
            GUI.contentColor = Color.white;
        }

        /// <summary>
        /// Logs and warnings show for 2 seconds; errors, asserts and exceptions show for 60.
        /// </summary>
        static float GetMessageDisplayTime(LogType type) {
            const float DEFAULT_DISPLAY_TIME = 2.0f;
            const float ERROR_DISPLAY_TIME = 60.0f;

            switch(type) {
            case LogType.Warning:
            case LogType.Log:
                return DEFAULT_DISPLAY_TIME;
            default:
                return ERROR_DISPLAY_TIME;
            }
        }

        static bool m_visible;
        static int m_itemsCount;
        static int m_itemsHead;

        static Item[] m_items = new Item[20];

        struct Item {
            public GUIContent message;
            public LogType logType;
            public float removeTime;
        }
    }
}
