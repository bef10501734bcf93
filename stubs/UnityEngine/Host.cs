// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Host {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        internal static readonly List<Coroutine> coroutines = new();
        static List<Action> s_posted = new();
        static readonly List<Func<bool>> s_tasks = new();

        public static bool quitRequested { get; private set; }
        public static bool echoLog = true;
        public static readonly List<string> openedUrls = new();

        public static void Post(Action action) { lock (s_posted) s_posted.Add(action); }
        public static void EachFrame(Func<bool> tick) => s_tasks.Add(tick);

        public static void Step(float seconds = 1f / 60f) {
            Time.Advance(seconds);
            Input.NextFrame();
            List<Action> posted;
            lock (s_posted) { posted = s_posted; s_posted = new List<Action>(); }
            foreach (var action in posted) Call(action);
            foreach (var task in s_tasks.ToArray()) {
                bool done = true;
                try { done = task(); } catch (Exception e) { Debug.LogException(e); }
                if (done) s_tasks.Remove(task);
            }
            foreach (var b in behaviours.ToArray())
                if (b.m_live && !b.m_started) { b.m_started = true; Messages.Send(b, "Start"); }
            while (Time.NextFixedStep()) Each("FixedUpdate", true);
            Each("Update", true);
            foreach (var c in coroutines.ToArray()) if (c.Ready(false)) c.Run();
            Each("LateUpdate", true);
            GUI.drawn.Clear();
            Each("OnGUI", true);
            foreach (var c in coroutines.ToArray()) if (c.Ready(true)) c.Run();
        }

        public static void Run(float seconds, float frame = 1f / 60f) {
            for (float t = 0; t < seconds - 1e-6f && !quitRequested; t += frame) Step(frame);
        }

        static void Call(Action action) {
            try { action(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void Each(string message, bool started, params object[] args) {
            foreach (var b in behaviours.ToArray())
                if (b.m_live && (b.m_started || !started)) Messages.Send(b, message, args);
        }

        public static bool Tap(GameObject go) {
            for (; go is not null; go = go.transform.parent?.gameObject) {
                if (!go.activeInHierarchy) return false;
                bool hit = false;
                foreach (var c in go.m_components.ToArray())
                    if (c is IPointerClickHandler h && !c.m_destroyed && (c is not Behaviour b || b.m_enabled)) {
                        hit = true;
                        try { h.OnPointerClick(new PointerEventData(EventSystem.current)); } catch (Exception e) { Debug.LogException(e, c); }
                    }
                if (hit) return true;
            }
            return false;
        }

        public static void Pause(bool paused) => Each("OnApplicationPause", false, paused);
        public static void Focus(bool focused) => Each("OnApplicationFocus", false, focused);

        public static void Quit() {
            if (quitRequested) return;
            quitRequested = true;
            Each("OnApplicationQuit", false);
            Application.RaiseQuitting();
            foreach (var go in objects.ToArray())
                if (!go.m_hidden && go.transform.m_parent is null) Object.Destroy(go);
            PlayerPrefs.Save();
        }

        internal static void UnloadScene() {
            foreach (var go in objects.ToArray())
                if (!go.m_hidden && !go.m_keep && go.transform.m_parent is null) Object.Destroy(go);
        }

        public static void Reset() {
            foreach (var go in objects.ToArray())
                if (go.transform.m_parent is null) Object.Destroy(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            lock (s_posted) s_posted.Clear();
            s_tasks.Clear();
            openedUrls.Clear();
            Input.Reset();
            quitRequested = false;
            Time.Reset();
            SceneManager.Reset();
            Resources.ClearCache();
            Physics.Reset();
            EventSystem.current = null;
            UE.ASDK.Reset();
            Photon.Pun.PhotonNetwork.Reset();
            Facebook.Unity.FB.Reset();
        }
    }

    public static class Time {
        static double s_time, s_unscaled, s_fixed;
        /// <summary>
        /// While FixedUpdate runs, Unity returns fixedTime here, but this stub keeps returning the
        /// time of the current frame.
        /// </summary>
        public static float time => (float)s_time;
        /// <summary>
        /// Inside FixedUpdate, Unity returns fixedDeltaTime, but this stub always returns the frame
        /// step multiplied by timeScale.
        /// </summary>
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This stub just returns deltaTime, whereas Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float unscaledTime => (float)s_unscaled;
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is the sum of the step lengths passed to Host.Step, not wall-clock time as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_unscaled;
        public static float fixedTime => (float)s_fixed;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds) {
            frameCount++;
            unscaledDeltaTime = seconds;
            s_unscaled += seconds;
            // Unity caps deltaTime at Time.maximumDeltaTime, but this stub uses any step length as
            // it comes.
            deltaTime = seconds * timeScale;
            s_time += deltaTime;
        }

        internal static bool NextFixedStep() {
            if (fixedDeltaTime <= 0 || s_fixed + fixedDeltaTime > s_time + 1e-7) return false;
            s_fixed += fixedDeltaTime;
            return true;
        }

        internal static void Reset() {
            s_time = s_unscaled = s_fixed = 0;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
