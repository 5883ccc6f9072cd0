/*
 * Tracks the previous, current and next scene ids for scene changes, optionally passing through a
 * loading scene. With loading, ChangeScene loads only the Loading scene. ChangeNextScene then
 * starts the async load of the stored next scene, and CompleteLoading copies next into current.
 * SceneList values are cast to and from build indices, so they must match the build order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using QUADABEX;

namespace QUADABEX
{
    public static class SceneChanger
    {
        public static SceneList preScene
        {
            get { return _preScene; }
        }
        public static SceneList nextScene
        {
            get { return _nextScene; }
        }
        public static SceneList curScene
        {
            // Read from the active scene's build index, so it can differ from the stored _curScene
            // while a change is under way.
            get { return (SceneList)(SceneManager.GetActiveScene().buildIndex); }
        }

        public static void ChangeScene(SceneList nextScene, bool isLoading = true)
        {
            // preScene takes the stored current scene, which changes only in CompleteLoading.
            _preScene = _curScene;
            _nextScene = nextScene;

            if(isLoading == true)
            {
                SceneManager.LoadScene((int)SceneList.Loading);
            }
            else
            {
                // Without the loading scene, the current scene is updated before the direct load.
                CompleteLoading();
                SceneManager.LoadScene((int)_nextScene);
            }

            Debug.LogWarning("Start Loading Scene : " + _nextScene);
        }

        public static AsyncOperation ChangeNextScene()
        {
            Debug.LogWarning("_nextScene : " + _nextScene);

            AsyncOperation async = null;
            async = SceneManager.LoadSceneAsync((int)_nextScene);

            return async;
        }

        public static void CompleteLoading()
        {
            _curScene = _nextScene;
        }

        private static SceneList _preScene = SceneList.None;
        private static SceneList _curScene = SceneList.None;
        private static SceneList _nextScene = SceneList.None;
    }
}
