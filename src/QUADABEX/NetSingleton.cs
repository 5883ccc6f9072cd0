using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Singleton for the network handlers. T is the component that does the work: the *_Clone
    /// class for the handler wrappers, or the handler itself. The instance is the one placed in
    /// the scene, or one created on first use on its own GameObject named after T that survives
    /// scene loads; T's own Awake does its setup.
    /// </summary>
    public class NetSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance = null;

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
                }

                return _instance;
            }
        }

        public virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
