/*
 * Exposes static signals for Unity's update, late update, fixed update, OnGUI, focus, pause and
 * quit callbacks. All of them are fed by one hidden Engine component kept across scene loads and
 * created on first access. RunOnGameThread queues actions that Update drains and runs before
 * emitting the update signal. Static coroutines also run on that same instance.
 */
using DraneTro.Signals;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityObject = UnityEngine.Object;

namespace DraneTro.Unity {
    public class Engine : MonoBehaviour {
        #region Unity

        public static ISignal update {
            get {
                EnsureInstance();
                return m_updateSignal;
            }
        }

        public static ISignal lateUpdate {
            get {
                EnsureInstance();
                return m_lateUpdateSignal;
            }
        }

        public static ISignal fixedUpdate {
            get {
                EnsureInstance();
                return m_fixedUpdateSignal;
            }
        }

        public static ISignal legacyGuiRender {
            get {
                EnsureInstance();
                return m_legacyGuiRenderSignal;
            }
        }

        public static ISignal applicationFocus {
            get {
                EnsureInstance();
                return m_applicationFocusSignal;
            }
        }

        public static ISignal applicationPause {
            get {
                EnsureInstance();
                return m_applicationPauseSignal;
            }
        }

        public static ISignal applicationQuit {
            get {
                EnsureInstance();
                return m_applicationQuitSignal;
            }
        }

        /// <summary>
        /// Unity's null check is also true for a destroyed object. Because OnDisable clears
        /// s_instance as well, the next access after the engine is disabled or destroyed builds a
        /// fresh one.
        /// </summary>
        static void EnsureInstance() {
            if(s_instance == null) {
                GameObject go = new GameObject(typeof(Engine).Name);
                UnityObject.DontDestroyOnLoad(go);
                s_instance = go.AddComponent<Engine>();
                UnityObject.DontDestroyOnLoad(s_instance);
            }
        }

        public static void RunOnGameThread(Action action) {
            if(action == null)
                throw new ArgumentNullException("action");

            EnsureInstance();

            // The list is locked while adding. The volatile flag lets Update skip the lock
            // entirely on frames with nothing queued.
            lock(s_queue) {
                s_queue.Add(action);
                sQueueEmpty = false;
            }
        }

        public static Coroutine StartCoroutine(IEnumerator coroutine) {
            if(coroutine == null)
                throw new ArgumentNullException("coroutine");

            EnsureInstance();

            // The cast calls the instance's MonoBehaviour.StartCoroutine rather than this static
            // method of the same name.
            return ((MonoBehaviour)s_instance).StartCoroutine(coroutine);
        }

        void Awake() {
            UnityObject.DontDestroyOnLoad(gameObject);
        }

        void OnDisable() {
            if(s_instance == this)
                s_instance = null;
        }

        void OnGUI() {
            m_legacyGuiRenderSignal.Emit();
        }

        void OnApplicationFocus(bool hasFocus) {
            m_applicationFocusSignal.Emit(hasFocus);
        }

        void OnApplicationPause(bool pauseStatus) {
            m_applicationPauseSignal.Emit(pauseStatus);
        }

        void OnApplicationQuit() {
            m_applicationQuitSignal.Emit();
        }

        void FixedUpdate() {
            m_fixedUpdateSignal.Emit();
        }

        void LateUpdate() {
            m_lateUpdateSignal.Emit();
        }

        /// <summary>
        /// A per-instance buffer reused across frames, so draining the queue allocates no new list
        /// once it has grown.
        /// </summary>
        List<Action> m_localQueue = new List<Action>();

        void Update() {
            if(!sQueueEmpty) {
                // Actions are copied out under the lock and run after it is released. An action
                // that queues more work therefore has that work run on the next frame, not within
                // this loop.
                m_localQueue.Clear();

                lock(s_queue) {
                    m_localQueue.AddRange(s_queue);
                    s_queue.Clear();
                    sQueueEmpty = true;
                }

                // If an action throws, the exception leaves Update. The rest of this batch and
                // this frame's update signal are skipped, and those actions are gone because the
                // shared queue was already cleared.
                for(int i = 0, len = m_localQueue.Count; i < len; ++i)
                    m_localQueue[i]();
            }

            m_updateSignal.Emit();
        }

        static Engine s_instance = null;

        static List<Action> s_queue = new List<Action>();
        static volatile bool sQueueEmpty = true;

        static Signal m_updateSignal = new Signal();
        static Signal m_lateUpdateSignal = new Signal();
        static Signal m_fixedUpdateSignal = new Signal();
        static Signal m_legacyGuiRenderSignal = new Signal();
        static Signal m_applicationFocusSignal = new Signal();
        static Signal m_applicationPauseSignal = new Signal();
        static Signal m_applicationQuitSignal = new Signal();
        #endregion
    }
}
