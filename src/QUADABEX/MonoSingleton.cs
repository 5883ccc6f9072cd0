using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Singleton for scene components. The instance is the one placed in the scene, or, when the
    /// scene has none, one created on first use on its own GameObject named after T that survives
    /// scene loads. OnInitialize runs once per instance, from Awake or from the first use,
    /// whichever comes first.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance = null;

        private bool _isSingletonInitialized = false;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();

                    if (_instance == null)
                    {
                        GameObject singletonObject = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(singletonObject);
                        _instance = singletonObject.AddComponent<T>();
                    }

                    _instance.InitializeSingleton();
                }

                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = (T)this;
            }

            InitializeSingleton();
        }

        private void InitializeSingleton()
        {
            if (_isSingletonInitialized == true)
            {
                return;
            }

            _isSingletonInitialized = true;
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Only the current instance clears the static reference, so the next use finds or
        /// creates a new one.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
