using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace QUADABEX
{
    /// <summary>
    /// Loads what the game keeps under Resources. Paths are relative to the Resources folder and
    /// carry no extension, e.g. "tabledata/51_Card". A load asked to cache its data stays in the
    /// cache until ReleaseAllResource.
    /// </summary>
    public static class ResourceLoader
    {
        private static Dictionary<string, Object> _cachedResourceDictionary = new Dictionary<string, Object>();

        /// <summary>
        /// Returns null, and logs, when nothing of type T is at the path.
        /// </summary>
        public static T LoadResource<T>(string path, bool isCacheData = false) where T : Object
        {
            Object cachedResource = null;
            if (_cachedResourceDictionary.TryGetValue(path, out cachedResource) && cachedResource is T && cachedResource != null)
            {
                return (T)cachedResource;
            }

            T resource = Resources.Load<T>(path);
            if (resource == null)
            {
                Debug.LogError("[ResourceLoader] LoadResource, resource not found. path= " + path);
                return null;
            }

            if (isCacheData == true)
            {
                _cachedResourceDictionary[path] = resource;
            }

            return resource;
        }

        /// <summary>
        /// The copy keeps the prefab's local position, rotation and scale under the parent.
        /// </summary>
        public static GameObject CreatePrefab(string path, Transform parent, bool isCacheData = false)
        {
            return CreatePrefab(LoadResource<GameObject>(path, isCacheData), parent);
        }

        public static GameObject CreatePrefab(string path, Transform parent, Vector3 position)
        {
            return CreatePrefab(LoadResource<GameObject>(path), parent, position);
        }

        public static GameObject CreatePrefab(string path, Vector3 position, bool isCacheData = false)
        {
            return Object.Instantiate(LoadResource<GameObject>(path, isCacheData), position, Quaternion.identity) as GameObject;
        }

        public static GameObject CreatePrefab(Object prefab, Transform parent)
        {
            return Object.Instantiate(prefab, parent) as GameObject;
        }

        /// <summary>
        /// Placed at the world position given, under the parent.
        /// </summary>
        public static GameObject CreatePrefab(Object prefab, Transform parent, Vector3 position)
        {
            GameObject createdObject = CreatePrefab(prefab, parent);
            createdObject.transform.position = position;
            return createdObject;
        }

        /// <summary>
        /// Plays path + name through the effect audio controller after the delay; the same clip
        /// started within sameSkipTimeMilliSecond is not played again. UI and field sounds share
        /// that controller. A missing clip plays nothing.
        /// </summary>
        public static void PlayEffectSound(string path, string name, bool isUI = false, float delayTimeSecond = 0f, int sameSkipTimeMilliSecond = 0, float volume = 1f)
        {
            AudioClip audioClip = LoadResource<AudioClip>(path + name, true);
            if (audioClip == null)
            {
                return;
            }

            MonoSingleton<EffectAudioController>.instance.PlayAudio(audioClip, delayTimeSecond, sameSkipTimeMilliSecond, volume);
        }

        public static void ReleaseAllResource()
        {
            _cachedResourceDictionary.Clear();
            Resources.UnloadUnusedAssets();
        }
    }
}
