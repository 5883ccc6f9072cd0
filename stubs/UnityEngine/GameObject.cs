// Stands in for the Unity engine: GameObject, Component and Behaviour with the hierarchy, activation and lifecycle messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every GameObject placed in the scene (not the blank templates that Resources.Load hands out).
        internal static readonly List<GameObject> live = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool inScene;
        internal bool dontDestroyOnLoad;
        bool _wasActive;

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag that is not defined in its
        /// tag settings is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool placeInScene)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            if (placeInScene) { inScene = true; _wasActive = true; live.Add(this); }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfRaw;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !inScene) return false;
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfRaw) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value || destroyed) return;
            activeSelfRaw = value;
            RefreshActive();
        }

        /// <summary>
        /// Tags are compared as plain strings, so an undefined tag just gives false, while Unity
        /// reports an undefined tag as an error.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        // Sends Awake/OnEnable or OnDisable to the objects of this subtree whose activeInHierarchy changed.
        internal void RefreshActive()
        {
            bool now = activeInHierarchy;
            if (now != _wasActive)
            {
                _wasActive = now;
                foreach (Component c in components.ToArray())
                    if (now) c.Activate(); else c.Deactivate();
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.RefreshActive();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in live)
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains('/'))
                {
                    string path = name.TrimStart('/');
                    int slash = path.IndexOf('/');
                    if (slash < 0)
                    {
                        if (go.transform.parent == null && go.name == path) return go;
                    }
                    else if (go.transform.parent == null && go.name == path.Substring(0, slash))
                    {
                        Transform t = go.transform.Find(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else if (go.name == name) return go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // The object itself is searched whether it is active or not, as in Unity.
        public T GetComponentInChildren<T>(bool includeInactive = false) => components.Concat(Walk(includeInactive)).OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Walk(includeInactive).OfType<T>().ToArray();

        // Components of this object and its descendants, depth first; inactive objects only when asked.
        internal IEnumerable<Component> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && inScene) yield break;
            foreach (Component c in components.ToArray()) yield return c;
            foreach (Transform child in transform.children.ToArray())
                foreach (Component c in child.gameObject.Walk(includeInactive)) yield return c;
        }

        // Destroys this subtree now: OnDisable, OnDestroy, then gone (Unity does this at the end of the frame).
        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (Component c in components.ToArray()) c.DestroyNow(false);
            destroyed = true;
            transform.SetParentRaw(null);
            live.Remove(this);
        }
    }

    public class Component : Object
    {
        GameObject _gameObject;
        internal bool awoken;

        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }

        public bool CompareTag(string tag) => _gameObject.tag == tag;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T AddComponent<T>() where T : Component => _gameObject.AddComponent<T>();

        internal virtual void Activate()
        {
            if (!awoken) { awoken = true; Messages.Send(this, "Awake"); }
        }

        internal virtual void Deactivate() { }

        internal void DestroyNow(bool detach)
        {
            if (destroyed) return;
            if (gameObject.activeInHierarchy) Deactivate();
            if (awoken) Messages.Send(this, "OnDestroy");
            destroyed = true;
            PlayerLoop.Forget(this);
            if (detach) gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool enableSent, started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (destroyed || !awoken || !gameObject.activeInHierarchy) return;
                if (value) SendEnable(); else SendDisable();
            }
        }

        internal override void Activate()
        {
            base.Activate();
            if (_enabled && !destroyed && gameObject.activeInHierarchy) SendEnable();
        }

        internal override void Deactivate()
        {
            if (enableSent) SendDisable();
            PlayerLoop.StopCoroutines(this, null);
        }

        void SendEnable()
        {
            if (enableSent) return;
            enableSent = true;
            Messages.Send(this, "OnEnable");
            PlayerLoop.QueueStart(this);
        }

        void SendDisable()
        {
            enableSent = false;
            Messages.Send(this, "OnDisable");
        }
    }
}
