// Stand-in for the Unity engine, written to run these scripts without Unity.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public struct Scene {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public bool isLoaded => name != null;
        public bool IsValid() => name != null;
    }

    public static class SceneManager {
        static Scene s_active = new Scene("");
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_active;

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) {
            var op = new AsyncOperation();
            int frames = 0;
            // No scene content is loaded: progress shows 0.5, then 0.9 while activation is held,
            // and any name completes; Unity loads the scene from the build and rejects unknown
            // names.
            Host.EachFrame(() => {
                if (++frames == 1 || !op.allowSceneActivation) {
                    op.progress = frames == 1 ? 0.5f : 0.9f;
                    return false;
                }
                var scene = new Scene(sceneName);
                if (mode == LoadSceneMode.Single) {
                    Host.UnloadScene();
                    s_active = scene;
                }
                try { sceneLoaded?.Invoke(scene, mode); } catch (Exception e) { Debug.LogException(e); }
                op.Finish();
                return true;
            });
            return op;
        }

        internal static void Reset() {
            s_active = new Scene("");
            sceneLoaded = null;
        }
    }
}
