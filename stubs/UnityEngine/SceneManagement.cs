// Stands in for the Unity engine's UnityEngine.SceneManagement. What a scene holds is registered by the host
// through SceneManager.RegisterScene (the stand-in's host hook, not Unity API); loads happen at the frame's end.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> s_scenes = new();
        static Scene s_active = new Scene { buildIndex = -1, name = "" };
        static int s_pendingIndex = -1;
        static AsyncOperation s_pendingOp;

        // Host hook: buildRoots creates the scene's root objects and components when the scene loads.
        public static void RegisterScene(int buildIndex, string name, Action buildRoots) => s_scenes[buildIndex] = (name, buildRoots);

        public static Scene GetActiveScene() => s_active;

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            foreach (var s in s_scenes)
                if (s.Value.name == sceneName) return LoadSceneAsync(s.Key);
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return null;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!s_scenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            s_pendingIndex = sceneBuildIndex;
            s_pendingOp = new AsyncOperation();
            return s_pendingOp;
        }

        // At the frame's end: progress reaches 0.9, and once activation is allowed the old scene's objects
        // (but those kept by DontDestroyOnLoad) are destroyed and the new scene is built.
        internal static void RunPendingLoad()
        {
            if (s_pendingOp == null) return;
            AsyncOperation op = s_pendingOp;
            op.progressValue = 0.9f;
            if (!op.allowSceneActivation) return;
            int index = s_pendingIndex;
            s_pendingOp = null;
            foreach (GameObject go in GameObject.live.ToArray())
                if (go.transform.parent == null && !go.dontDestroyOnLoad) go.DestroyNow();
            s_active = new Scene { buildIndex = index, name = s_scenes[index].name };
            try { s_scenes[index].build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            op.isDone = true;
        }

        internal static void ResetAll()
        {
            s_scenes.Clear();
            s_active = new Scene { buildIndex = -1, name = "" };
            s_pendingOp = null;
        }
    }
}
